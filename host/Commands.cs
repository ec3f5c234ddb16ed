// The player's typed commands: wait, call, key, show and quit (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	/// <summary>
	/// Keeps the state that lasts between commands: the latest values that `$` can pass back in,
	/// and one object for each plain class that has no Instance. Run reads a line and sends `call`
	/// to Call, which finds the target and converts the text arguments through Convert.
	/// </summary>
	public class Commands
	{
		/// <summary>
		/// Every report goes here: returned values, callback logs, the `show` lines and the
		/// messages for failed or unknown commands.
		/// </summary>
		readonly TextWriter _out;
		/// <summary>What calls returned and callbacks were handed, latest last: `$` passes the latest back in.</summary>
		readonly List<object> _values = new List<object>();
		/// <summary>The one object made of each plain class that has no Instance.</summary>
		readonly Dictionary<Type, object> _kept = new Dictionary<Type, object>();

		public Commands(TextWriter output) { _out = output; }

		/// <summary>Runs one command line; false when the session should stop.</summary>
		public bool Run(string line)
		{
			// Words are split on spaces and empty entries are dropped, so "call  A.B  1" gives
			// three words and no single argument can hold a space.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A blank line or a line starting with # does nothing and keeps the session running.
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			try
			{
				switch (words[0])
				{
					case "wait":
						// The seconds are read with the invariant culture, so "0.5" is read with a
						// dot whatever the machine's locale.
						Runtime.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "call":
						Call(words[1], words.Skip(2).ToArray());
						break;
					case "key":
						// The key name is matched without regard to case. The key is pressed
						// unless a third word is given that is not "down", so "key Space" presses
						// and "key Space up" releases.
						Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length < 3 || words[2] == "down");
						break;
					case "touch":
						// The phase is followed by zero or more x,y positions, each read as a
						// Vector2 through Convert, as in "touch began 100,200 300,200".
						Input.SetTouches((TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true), words.Skip(2).Select(w => (Vector2)Convert(w, typeof(Vector2))).ToArray());
						break;
					case "pause":
						Runtime.SendToAll("OnApplicationPause", bool.Parse(words[1]));
						break;
					case "show":
						Show();
						break;
					case "quit":
						return false;
					default:
						_out.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e) when (!(e is OutOfMemoryException))
			{
				// A failed command is reported and the session goes on; a missing word, such as
				// "wait" with no number, ends up here too. Reflection wraps what a called method
				// throws in TargetInvocationException, so the inner exception is printed instead.
				_out.WriteLine("command failed: " + (e is TargetInvocationException t ? t.InnerException : e));
			}
			// Even after a command that worked, the session stops once Application.quitRequested
			// is set.
			return !Application.quitRequested;
		}

		/// <summary>
		/// Looks in the game's assembly first and then in UnityEngine's, by simple or full name.
		/// The first match wins, so a simple name shared by two types resolves to the first one
		/// found.
		/// </summary>
		static Type FindType(string name)
		{
			return typeof(Main).Assembly.GetTypes().Concat(typeof(UnityEngine.Object).Assembly.GetTypes())
				.FirstOrDefault(t => t.Name == name || t.FullName == name);
		}

		/// <summary>Calls a public method on the live component of that type, on the type's Instance, or on
		/// the one kept object of a plain class; a public field or property is set instead, as the inspector would.</summary>
		public object Call(string target, string[] args)
		{
			// The last dot splits the type from the member, so a full name works:
			// "Host.Race.Describe" gives the type "Host.Race" and the method "Describe". A target
			// with no dot throws here, and Run reports it.
			int dot = target.LastIndexOf('.');
			// OBJECT/TYPE picks the component on the live object of that name, where a screen holds several.
			string[] path = target.Substring(0, dot).Split('/');
			// The type is named by the last segment, so in "Garage/CarController.Reset" the type
			// is CarController.
			Type type = FindType(path[path.Length - 1]) ?? throw new ArgumentException("no type " + path[path.Length - 1]);
			string methodName = target.Substring(dot + 1);
			// A Unity object is the live one of that name, or else any live one; either may be
			// null. For another class, a null or missing static Instance falls through to the kept
			// object, because `??` also covers a null returned by the getter.
			object instance = typeof(UnityEngine.Object).IsAssignableFrom(type)
				? (path.Length > 1 ? Named(path[0], type) : UnityEngine.Object.FindObjectOfType(type))
				: type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) ?? Kept(type);
			// A public field or property takes priority when exactly one argument is given. This
			// cannot read a value: with no arguments, the search below looks for a method of that
			// name.
			MemberInfo member = type.GetMember(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
			if (member != null && args.Length == 1)
			{
				Set(instance, member, args[0]);
				return null;
			}
			// Only overloads with exactly as many parameters as arguments count. Those with fewer
			// string parameters come first, so for Foo(int) and Foo(string) the argument "5"
			// reaches Foo(int).
			MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.Where(m => m.Name == methodName && m.GetParameters().Length == args.Length)
				.OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))).ToArray();
			if (methods.Length == 0) throw new ArgumentException("no method " + methodName + " with " + args.Length + " arguments on " + type.Name);
			// Of overloads, the first whose parameters take the arguments; text takes any, so it is tried last.
			MethodInfo method = null;
			object[] values = null;
			// A conversion that fails moves on to the next overload. On the last overload the
			// exception is not caught and goes up to Run, so the loop ends either with a method or
			// with a throw.
			for (int k = 0; method == null; k++)
			{
				try
				{
					ParameterInfo[] parameters = methods[k].GetParameters();
					values = new object[args.Length];
					for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], parameters[i].ParameterType);
					method = methods[k];
				}
				catch (Exception) when (k < methods.Length - 1) { }
			}
			// A static method runs without an instance; an instance method needs a live object or
			// a kept one.
			if (instance == null && !method.IsStatic) throw new InvalidOperationException("no live " + type.Name);
			object result = method.Invoke(instance, values);
			if (method.ReturnType != typeof(void))
			{
				// The result is printed and then kept, so the next argument "$" can hand it back.
				// A null result is printed but never kept.
				_out.WriteLine(type.Name + "." + methodName + " returned " + Describe(result));
				Keep(result);
			}
			return result;
		}

		/// <summary>
		/// Creates the object at most once, through its public parameterless constructor, and
		/// reuses it on later calls. An abstract class, or one with no such constructor, gives
		/// null, which is not stored, so the check runs again on the next call.
		/// </summary>
		object Kept(Type type)
		{
			if (!_kept.ContainsKey(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) _kept[type] = Activator.CreateInstance(type);
			return _kept.TryGetValue(type, out object kept) ? kept : null;
		}

		/// <summary>
		/// The text is converted to the member's own type; for a static member the target is
		/// ignored.
		/// </summary>
		void Set(object target, MemberInfo member, string value)
		{
			if (member is FieldInfo field) field.SetValue(target, Convert(value, field.FieldType));
			else ((PropertyInfo)member).SetValue(target, Convert(value, ((PropertyInfo)member).PropertyType));
		}

		/// <summary>
		/// Nulls are never kept, so `$` never yields null.
		/// </summary>
		void Keep(object value)
		{
			if (value != null) _values.Add(value);
		}

		/// <summary>
		/// Gives the first live object of that type whose name matches exactly, or null when there
		/// is none.
		/// </summary>
		static UnityEngine.Object Named(string name, Type type)
		{
			return UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault(o => o.name == name);
		}

		object Convert(string arg, Type type)
		{
			// Only the latest value is reachable, and it must already be of the wanted type;
			// earlier values cannot be picked.
			if (arg == "$")
				return _values.Count > 0 && type.IsInstanceOfType(_values[_values.Count - 1]) ? _values[_values.Count - 1] : throw new ArgumentException("no earlier " + type.Name);
			// A delegate parameter always gets a logging callback, whatever the text says.
			if (typeof(Delegate).IsAssignableFrom(type)) return Callback(type);
			if (typeof(Component).IsAssignableFrom(type)) return Named(arg, type) ?? throw new ArgumentException("no live " + type.Name + " named " + arg);
			if (type.IsEnum) return Enum.Parse(type, arg, true);
			if (type == typeof(string)) return arg;
			if (type == typeof(bool)) return bool.Parse(arg);
			// Comma-separated numbers are read only for these types: "1,0,0" is opaque red because
			// alpha defaults to 1, "1,0,0,0.5" is half transparent, and a Vector3 needs three
			// numbers.
			float[] c = type == typeof(Color) || type == typeof(Vector3) || type == typeof(Vector2) || typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(type)
				? arg.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray() : null;
			if (type == typeof(Color)) return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
			if (type == typeof(Vector3)) return new Vector3(c[0], c[1], c[2]);
			if (type == typeof(Vector2)) return new Vector2(c[0], c[1]);
			// A pointer event: where the finger is, and where it pressed, on the screen.
			if (c != null) return new UnityEngine.EventSystems.PointerEventData { position = new Vector2(c[0], c[1]), pressPosition = new Vector2(c[0], c[1]) };
			// Pairs are split on commas and each pair at its first '=', so in "Name=Bob,Level=3"
			// no value can contain a comma. Each name picks the first public member with that
			// name.
			if (type.IsClass && arg.Contains("="))
			{
				// A plain object: Name=value pairs set its public properties or fields.
				object o = Activator.CreateInstance(type);
				foreach (string[] pair in arg.Split(',').Select(p => p.Split(new[] { '=' }, 2)))
					Set(o, type.GetMember(pair[0])[0], pair[1]);
				return o;
			}
			// Numbers and other convertible types are read with the invariant culture.
			return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		}

		/// <summary>A callback that logs what it is handed.</summary>
		Delegate Callback(Type type)
		{
			// Builds, through an expression tree, a delegate with exactly the parameters of the
			// type's Invoke. Its body boxes every argument into an object array and passes it to
			// LogCallback together with the delegate type's name.
			MethodInfo invoke = type.GetMethod("Invoke");
			ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
			MethodInfo log = typeof(Commands).GetMethod(nameof(LogCallback), BindingFlags.NonPublic | BindingFlags.Instance);
			Expression body = Expression.Call(Expression.Constant(this), log, Expression.Constant(type.Name),
				Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
			// A delegate that must return something returns the default of its type after logging,
			// such as 0, false or null.
			if (invoke.ReturnType != typeof(void)) body = Expression.Block(body, Expression.Default(invoke.ReturnType));
			// The compiled delegate holds this Commands object, so what it logs goes to this
			// session's output and its values.
			return Expression.Lambda(type, body, ps).Compile();
		}

		/// <summary>
		/// Found by name in Callback, as a private instance method, so its name and signature must
		/// stay as they are. Each non-null argument is kept, so `$` can pass on the last one a
		/// callback received.
		/// </summary>
		void LogCallback(string name, object[] values)
		{
			_out.WriteLine("callback " + name + "(" + string.Join(", ", values.Select(Describe)) + ")");
			foreach (object value in values) Keep(value);
		}

		/// <summary>
		/// Strings are quoted and tested first, so a string is never listed as characters. Other
		/// collections are listed element by element, except Unity objects.
		/// </summary>
		static string Describe(object value)
		{
			if (value == null) return "null";
			if (value is string s) return "\"" + s + "\"";
			if (value is System.Collections.IEnumerable e && !(value is UnityEngine.Object))
				return "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]";
			// A plain object that does not describe itself: its public properties.
			if (value.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(object))
				return value.GetType().Name + " {" + string.Join(", ", value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Describe(p.GetValue(value)))) + "}";
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>Prints the open screens with their texts, then what the race camera would show.</summary>
		public void Show()
		{
			// Game time is shown with two decimals.
			_out.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
			GuiManager gui = GuiManager.Instance;
			// With no GuiManager instance, no screens are printed, but the garage and race parts
			// still run.
			if (gui != null)
				foreach (GameObject screen in gui.Guis)
				{
					_out.WriteLine("screen " + screen.name);
					foreach (UnityEngine.UI.Text text in screen.GetComponentsInChildren<UnityEngine.UI.Text>())
						if (!string.IsNullOrEmpty(text.text)) _out.WriteLine("  " + text.name + ": " + text.text);
					foreach (UnityEngine.UI.Extensions.HorizontalScrollSnap scroll in screen.GetComponentsInChildren<UnityEngine.UI.Extensions.HorizontalScrollSnap>())
						if (scroll.GetChildrenSelected() != null) _out.WriteLine("  " + scroll.name + ": " + scroll.GetChildrenSelected().name + " (" + (scroll.CurrentPage + 1) + "/" + scroll.transform.childCount + ")");
					foreach (SpriteRenderer sprite in screen.GetComponentsInChildren<SpriteRenderer>())
						if (sprite.color != Color.white) _out.WriteLine("  " + sprite.name + ": tinted " + sprite.color);
					foreach (UnityEngine.UI.Image bar in screen.GetComponentsInChildren<UnityEngine.UI.Image>())
						if (bar.type == UnityEngine.UI.Image.Type.Filled) _out.WriteLine("  " + bar.name + ": " + bar.fillAmount.ToString("P0", CultureInfo.InvariantCulture));
				}
			// The garage: the bikes and riders in view, and the camera that orbits them.
			Component[] shown = UnityEngine.Object.FindObjectsOfType<CarController>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<CarDriver>()).ToArray();
			DragMouseOrbit orbit = UnityEngine.Object.FindObjectOfType<DragMouseOrbit>();
			// The garage is printed only when the orbit camera and at least one bike or rider are
			// live.
			if (orbit != null && shown.Length > 0)
			{
				_out.WriteLine("garage camera at " + orbit.transform.position + ", distance " + orbit.distance.ToString("F2", CultureInfo.InvariantCulture));
				foreach (Component c in shown)
					_out.WriteLine("  " + c.name + " at x " + c.transform.position.x.ToString("F2", CultureInfo.InvariantCulture) + ", yaw " + c.transform.eulerAngles.y.ToString("F1", CultureInfo.InvariantCulture));
			}
			// Race.Describe yields nothing without a live Game, so outside a race only the lines
			// above appear.
			foreach (string line in Race.Describe()) _out.WriteLine(line);
		}
	}
}
