/*
 * Base of the parsed JSON tree: every accessor defaults to empty, so a missing key or index yields
 * a JSONLazyCreator that reads as empty text, 0 and false and compares equal to null.
 */
using System.Globalization;

namespace VELMENIX.Util
{
	/// <summary>
	/// A node of a parsed JSON document.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(); }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(); }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual string Value
		{
			get { return string.Empty; }
			set { }
		}

		public virtual int AsInt
		{
			// Truncates toward zero, so "3.9" gives 3 and "-3.9" gives -3.
			get { return (int)AsDouble; }
		}

		public virtual double AsDouble
		{
			get
			{
				double v;
				// Invariant culture parses "1.5" alike under any locale; text that is not a number
				// gives 0.
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
		}

		public virtual bool AsBool
		{
			get
			{
				bool v;
				// Other text counts as true when non-empty, so "0" reads true and "" false.
				return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
			}
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONString(s);
		}

		public static implicit operator JSONNode(int n)
		{
			return new JSONNumber(n.ToString());
		}

		public static implicit operator string(JSONNode d)
		{
			return (d == null) ? null : d.Value;
		}

		// A key that is missing reads as a node equal to null.
		public static bool operator ==(JSONNode a, object b)
		{
			// Makes obj["x"] == null true when "x" is absent; otherwise equality is by reference.
			if (b == null && a is JSONLazyCreator) {
				return true;
			}
			// The pattern "is null" avoids recursing into this operator.
			if (a is null && b is JSONLazyCreator) {
				return true;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	/// <summary>
	/// What a missing key or index reads as: empty, and equal to null.
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		public override string ToString()
		{
			return "null";
		}
	}
}
