// Stand-in for Unity's base object (UnityEngine.Object): names, destroyed objects reading as null,
// Instantiate, Destroy, DontDestroyOnLoad and FindObjectOfType over the live scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int _id = ++s_nextId;
		string _name = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : _name; }
			set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else _name = value; }
		}

		internal void NewId() { _id = ++s_nextId; destroyed = false; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return _id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object here marks its whole hierarchy through the root, unlike Unity, which
			// applies DontDestroyOnLoad only to root objects and warns for others.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Runtime.Clone(original, null, null, null); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original, null, null, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Runtime.Clone(original, parent, null, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Runtime.Clone(original, null, position, rotation); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Runtime.Clone(original, parent, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) { return Runtime.FindLive(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return Runtime.FindLive(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type) { return Runtime.FindLive(type).ToArray(); }
	}
}
