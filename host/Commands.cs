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
	public class Commands
	{
		readonly TextWriter _out;

		public Commands(TextWriter output) { _out = output; }

		/// <summary>Runs one command line; false when the session should stop.</summary>
		public bool Run(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			try
			{
				switch (words[0])
				{
					case "wait":
						Runtime.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "call":
						Call(words[1], words.Skip(2).ToArray());
						break;
					case "key":
						Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length < 3 || words[2] == "down");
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
				_out.WriteLine("command failed: " + (e is TargetInvocationException t ? t.InnerException : e));
			}
			return !Application.quitRequested;
		}

		static Type FindType(string name)
		{
			return typeof(Main).Assembly.GetTypes().Concat(typeof(UnityEngine.Object).Assembly.GetTypes())
				.FirstOrDefault(t => t.Name == name || t.FullName == name);
		}

		/// <summary>Calls a public method on the live component of that type, or on the type's Instance.</summary>
		public object Call(string target, string[] args)
		{
			int dot = target.LastIndexOf('.');
			// OBJECT/TYPE picks the component on the live object of that name, where a screen holds several.
			string[] path = target.Substring(0, dot).Split('/');
			Type type = FindType(path[path.Length - 1]) ?? throw new ArgumentException("no type " + path[path.Length - 1]);
			string methodName = target.Substring(dot + 1);
			object instance = typeof(UnityEngine.Object).IsAssignableFrom(type)
				? (path.Length > 1 ? Named(path[0], type) : UnityEngine.Object.FindObjectOfType(type))
				: type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
			MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.Where(m => m.Name == methodName && m.GetParameters().Length == args.Length).ToArray();
			if (methods.Length == 0) throw new ArgumentException("no method " + methodName + " with " + args.Length + " arguments on " + type.Name);
			// Of overloads, the first whose parameters take the arguments.
			MethodInfo method = null;
			object[] values = null;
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
			if (instance == null && !method.IsStatic) throw new InvalidOperationException("no live " + type.Name);
			object result = method.Invoke(instance, values);
			if (method.ReturnType != typeof(void)) _out.WriteLine(type.Name + "." + methodName + " returned " + Describe(result));
			return result;
		}

		static UnityEngine.Object Named(string name, Type type)
		{
			return UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault(o => o.name == name);
		}

		object Convert(string arg, Type type)
		{
			if (typeof(Delegate).IsAssignableFrom(type)) return Callback(type);
			if (typeof(Component).IsAssignableFrom(type)) return Named(arg, type) ?? throw new ArgumentException("no live " + type.Name + " named " + arg);
			if (type.IsEnum) return Enum.Parse(type, arg, true);
			if (type == typeof(string)) return arg;
			if (type == typeof(bool)) return bool.Parse(arg);
			if (type == typeof(Color))
			{
				float[] c = arg.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
			}
			return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		}

		/// <summary>A callback that logs what it is handed.</summary>
		Delegate Callback(Type type)
		{
			MethodInfo invoke = type.GetMethod("Invoke");
			ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
			MethodInfo log = typeof(Commands).GetMethod(nameof(LogCallback), BindingFlags.NonPublic | BindingFlags.Static);
			Expression body = Expression.Call(log, Expression.Constant(type.Name),
				Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
			if (invoke.ReturnType != typeof(void)) body = Expression.Block(body, Expression.Default(invoke.ReturnType));
			return Expression.Lambda(type, body, ps).Compile();
		}

		static void LogCallback(string name, object[] values)
		{
			Console.Out.WriteLine("callback " + name + "(" + string.Join(", ", values.Select(Describe)) + ")");
		}

		static string Describe(object value)
		{
			if (value == null) return "null";
			if (value is string s) return "\"" + s + "\"";
			if (value is System.Collections.IEnumerable e && !(value is UnityEngine.Object))
				return "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]";
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>Prints the open screens with their texts, then what the race camera would show.</summary>
		public void Show()
		{
			_out.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
			GuiManager gui = GuiManager.Instance;
			if (gui != null)
				foreach (GameObject screen in gui.Guis)
				{
					_out.WriteLine("screen " + screen.name);
					foreach (UnityEngine.UI.Text text in screen.GetComponentsInChildren<UnityEngine.UI.Text>())
						if (!string.IsNullOrEmpty(text.text)) _out.WriteLine("  " + text.name + ": " + text.text);
					foreach (UnityEngine.UI.Extensions.HorizontalScrollSnap scroll in screen.GetComponentsInChildren<UnityEngine.UI.Extensions.HorizontalScrollSnap>())
						if (scroll.GetChildrenSelected() != null) _out.WriteLine("  " + scroll.name + ": " + scroll.GetChildrenSelected().name + " (" + (scroll.CurrentPage + 1) + "/" + scroll.transform.childCount + ")");
					foreach (UnityEngine.UI.Image bar in screen.GetComponentsInChildren<UnityEngine.UI.Image>())
						if (bar.type == UnityEngine.UI.Image.Type.Filled) _out.WriteLine("  " + bar.name + ": " + bar.fillAmount.ToString("P0", CultureInfo.InvariantCulture));
				}
			foreach (string line in Race.Describe()) _out.WriteLine(line);
		}
	}
}
