namespace VELMENIX.Util
{
	/// <summary>
	/// A node of a parsed JSON document.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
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
			get { return 0; }
		}

		public virtual double AsDouble
		{
			get { return 0.0; }
		}

		public virtual bool AsBool
		{
			get { return false; }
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

		public static bool operator ==(JSONNode a, object b)
		{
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
}
