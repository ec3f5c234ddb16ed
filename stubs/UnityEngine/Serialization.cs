// Stand-in for Unity's serializer: what a loaded object's serialized fields hold (empty arrays, lists
// and strings, new [Serializable] instances, and blank placeholders for engine objects that a scene or
// prefab would have pointed at), and the field copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	static class Serialization
	{
		static readonly Assembly s_engine = typeof(Object).Assembly;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField)));
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerialized(f)) yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				&& !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static Type Concrete(Type t)
		{
			if (!t.IsAbstract) return t;
			string name = t == typeof(Collider) ? "UnityEngine.BoxCollider"
				: t.Name == "Renderer" ? "UnityEngine.MeshRenderer"
				: t.Name == "Graphic" || t.Name == "MaskableGraphic" ? "UnityEngine.UI.Image"
				: t.Name == "Selectable" ? "UnityEngine.UI.Button"
				: t.Name == "Texture" ? "UnityEngine.Texture2D" : null;
			return name == null ? null : s_engine.GetType(name);
		}

		/// <summary>Gives a waking script's null serialized fields what Unity's loaded object would hold.</summary>
		internal static void Fill(MonoBehaviour b)
		{
			foreach (FieldInfo f in SerializedFields(b.GetType(), typeof(MonoBehaviour)))
			{
				object value = f.GetValue(b);
				if (value != null) continue;
				Type ft = f.FieldType;
				// Every null GameObject, Transform or engine component field gets a new child
				// object here, while in Unity an unassigned reference reads as null. Component
				// types from another assembly, or with no concrete engine type, stay null.
				if (ft == typeof(GameObject)) value = Placeholder(b, f.Name);
				else if (typeof(Transform).IsAssignableFrom(ft)) value = Placeholder(b, f.Name).transform;
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					Type c = ft.Assembly == s_engine ? Concrete(ft) : null;
					if (c != null) value = Placeholder(b, f.Name).AddComponent(c);
				}
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					// Null asset fields, such as a Texture, likewise get a blank new instance
					// named after the field, provided the concrete engine type has a parameterless
					// constructor. Unity leaves such fields unassigned.
					Type c = ft.Assembly == s_engine ? Concrete(ft) : null;
					if (c != null && c.GetConstructor(Type.EmptyTypes) != null)
					{
						Object asset = (Object)Activator.CreateInstance(c);
						asset.name = f.Name;
						value = asset;
					}
				}
				else value = NewPlain(ft);
				if (value != null) f.SetValue(b, value);
			}
		}

		static object NewPlain(Type ft)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (IsList(ft)) return Activator.CreateInstance(ft);
			if (!IsSerializableClass(ft)) return null;
			object o = Activator.CreateInstance(ft, true);
			foreach (FieldInfo f in SerializedFields(ft, null))
				if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
				{
					object v = NewPlain(f.FieldType);
					if (v != null) f.SetValue(o, v);
				}
			return o;
		}

		static GameObject Placeholder(MonoBehaviour b, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(b.transform, false);
			return go;
		}

		/// <summary>Copies a component's fields to its Instantiate copy, pointing references inside the copied hierarchy at the copies.</summary>
		internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || (t == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion))) continue;
					if (t.Assembly != s_engine && !IsSerialized(f)) continue;
					if (t.Assembly != s_engine && !Copyable(f.FieldType)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map));
				}
		}

		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Copyable(t.GetElementType());
			if (IsList(t)) return Copyable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Assembly == s_engine || t.IsDefined(typeof(SerializableAttribute), false);
			return t.Assembly == s_engine || IsSerializableClass(t);
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object) return v;
			Type t = v.GetType();
			if (t.IsValueType && t.Assembly == s_engine) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(Copy(item, map));
				return copy;
			}
			if (t.Assembly != s_engine && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object clone = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[v] = clone;
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Fields))
					if (!f.IsLiteral) f.SetValue(clone, Copy(f.GetValue(v), map));
			return clone;
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			copy.NewId();
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
