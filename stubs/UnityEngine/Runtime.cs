// Stand-in for the Unity player itself (namespace UnityEngine.StandIn, which the game never names): it
// keeps the live objects, sends the script messages in Unity's order, steps coroutines and Invoke,
// destroys at the end of the frame, loads scenes and prefabs through the builders the start registers,
// and fills serialized fields as Unity does when it loads an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Runtime
	{
		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_sceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static float s_fixedAccumulator;

		/// <summary>Exceptions thrown by the game's scripts, logged and passed over as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Work done once per fixed step after FixedUpdate (physics).</summary>
		public static readonly List<Action> FixedStepHooks = new List<Action> { Physics.Step };

		/// <summary>Work done at the very end of each frame (input edges).</summary>
		public static readonly List<Action> EndOfFrameHooks = new List<Action>();

		public static void RegisterScene(string name, Action builder) { s_sceneBuilders[name] = builder; }

		public static void RegisterPrefab(string path, Func<GameObject> builder) { s_prefabBuilders[path] = builder; }

		/// <summary>A new object that is a prefab asset: it never lives in the scene and only its copies run.</summary>
		public static GameObject NewAsset(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			s_objects.Remove(go);
			return go;
		}

		internal static GameObject GetPrefab(string path)
		{
			if (s_prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			if (!s_prefabBuilders.TryGetValue(path, out Func<GameObject> builder)) return null;
			prefab = builder();
			prefab.isAsset = true;
			Unregister(prefab);
			s_prefabs[path] = prefab;
			return prefab;
		}

		static void Unregister(GameObject go)
		{
			s_objects.Remove(go);
			foreach (Transform c in go.transform.children) Unregister(c.gameObject);
		}

		internal static void Register(GameObject go) { s_objects.Add(go); }

		public static IEnumerable<GameObject> LiveObjects() { return s_objects.Where(g => !g.destroyed).ToArray(); }

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			if (s_methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
			s_methods[key] = m;
			return m;
		}

		/// <summary>Calls a script method by name, as Unity sends a message; exceptions are logged.</summary>
		public static object Message(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args?.Length ?? 0);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour b && b.started) list.Add(b);
			return list;
		}

		/// <summary>Sends a message to every active script, as the player does for OnApplicationPause.</summary>
		public static void SendToAll(string name, params object[] args)
		{
			foreach (MonoBehaviour b in Running())
				if (b.isActiveAndEnabled) Message(b, name, args);
		}

		// ---- lifecycle ----

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Serialization.Fill(b);
				Message(b, "Awake", null);
				if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			}
			if (b.enabled && !b.onEnableCalled)
			{
				b.onEnableCalled = true;
				Message(b, "OnEnable", null);
			}
			if (!b.started && !s_pendingStart.Contains(b)) s_pendingStart.Add(b);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (go.activeInHierarchy) Wake(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
				{
					foreach (Coroutine co in b.coroutines) co.stopped = true;
					if (b.onEnableCalled)
					{
						b.onEnableCalled = false;
						Message(b, "OnDisable", null);
					}
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || !b.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.onEnableCalled)
			{
				b.onEnableCalled = true;
				Message(b, "OnEnable", null);
				if (!b.started && !s_pendingStart.Contains(b)) s_pendingStart.Add(b);
			}
			else if (!b.enabled && b.onEnableCalled)
			{
				b.onEnableCalled = false;
				Message(b, "OnDisable", null);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in s_pendingStart.ToArray())
			{
				if (b.destroyed) { s_pendingStart.Remove(b); continue; }
				if (b.started || !b.isActiveAndEnabled) continue;
				s_pendingStart.Remove(b);
				b.started = true;
				if (Message(b, "Start", null) is IEnumerator e) StartCoroutine(b, e);
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			// Destroying a Transform component on its own does nothing here: it matches none of
			// the branches below. Unity refuses it with an error instead.
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				SendDestroy(go);
				Transform parent = go.transform.parent;
				if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b)
				{
					if (b.onEnableCalled) { b.onEnableCalled = false; Message(b, "OnDisable", null); }
					if (b.awoken) Message(b, "OnDestroy", null);
					Stop(b);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken) Message(b, "OnDestroy", null);
			foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			s_objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b) Stop(b);
			}
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
		}

		static void Stop(MonoBehaviour b)
		{
			foreach (Coroutine co in b.coroutines) co.stopped = true;
			s_invokes.RemoveAll(i => i.owner == (object)b);
			s_pendingStart.Remove(b);
		}

		// ---- invoke and coroutines ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_invokes.ToArray())
			{
				if (i.owner.destroyed) { s_invokes.Remove(i); continue; }
				if (Time.time < i.due || !s_invokes.Contains(i)) continue;
				if (i.repeat < 0f) s_invokes.Remove(i);
				else i.due += Math.Max(i.repeat, Time.FrameStep);
				Message(i.owner, i.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stopped || c.owner.destroyed) { c.done = true; return; }
				if (c.wait != null && (Time.frameCount <= c.waitFrame || !c.wait())) return;
				c.wait = null;
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Exceptions.Add(e);
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				object y = top.Current;
				c.waitFrame = Time.frameCount;
				switch (y)
				{
					case WaitForSeconds w:
						float until = Time.time + w.seconds;
						c.wait = () => Time.time >= until;
						return;
					case AsyncOperation op:
						c.wait = () => op.isDone;
						return;
					case CustomYieldInstruction cy:
						c.wait = () => !cy.keepWaiting;
						return;
					case Coroutine other:
						c.wait = () => other.done;
						return;
					case IEnumerator nested:
						c.stack.Push(nested);
						continue;
					default:
						c.wait = () => true;
						return;
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				Step(c);
				if (c.done)
				{
					s_coroutines.Remove(c);
					c.owner.coroutines.Remove(c);
				}
			}
		}

		// ---- scenes ----

		internal static void QueueSceneLoad(string name, AsyncOperation op)
		{
			s_sceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
		}

		/// <summary>Loads a scene now: destroys what is not kept, then runs the scene's builder.</summary>
		public static void LoadSceneNow(string name)
		{
			if (!s_sceneBuilders.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.dontDestroyOnLoad) DestroyNow(go);
			SceneManager.activeScene = name;
			Time.levelLoadTime = Time.time;
			builder();
		}

		static void RunSceneLoads()
		{
			foreach (KeyValuePair<string, AsyncOperation> load in s_sceneLoads.ToArray())
			{
				AsyncOperation op = load.Value;
				// An asynchronous load here always reaches progress 0.9 in the first frame it is
				// seen. If activation is allowed, the scene loads in full in the next frame. In
				// Unity the timing depends on the actual loading work.
				if (op != null && op.progress < 0.9f) { op.progress = 0.9f; continue; }
				if (op != null && !op.allowSceneActivation) continue;
				s_sceneLoads.Remove(load);
				LoadSceneNow(load.Key);
				op?.Complete();
			}
		}

		// ---- frames ----

		/// <summary>Runs one frame: Start, FixedUpdate and physics, Update, Invoke, coroutines, LateUpdate, then destroys and scene loads.</summary>
		public static void Frame()
		{
			// Each frame advances by the fixed Time.FrameStep, scaled by timeScale for deltaTime,
			// and never by measured wall-clock time as Unity's frames do. For example, a FrameStep
			// of 0.02 with a timeScale of 0.5 gives a deltaTime of 0.01.
			Time.frameCount++;
			Time.unscaledDeltaTime = Time.FrameStep;
			Time.unscaledTime += Time.FrameStep;
			Time.deltaTime = Time.FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			// Unity limits the time fed to fixed steps in one frame by Time.maximumDeltaTime, but
			// this loop runs every step that is owed. So a timeScale of 10, with equal frame and
			// fixed steps, runs ten FixedUpdates in one frame. The 1e-6 slack keeps float rounding
			// from skipping a step that is due.
			while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (MonoBehaviour b in Running())
					if (b.isActiveAndEnabled) Message(b, "FixedUpdate", null);
				foreach (Action hook in FixedStepHooks.ToArray()) hook();
				Time.inFixedStep = false;
			}
			foreach (MonoBehaviour b in Running())
				if (b.isActiveAndEnabled && !b.destroyed) Message(b, "Update", null);
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour b in Running())
				if (b.isActiveAndEnabled && !b.destroyed) Message(b, "LateUpdate", null);
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
				if (Time.time >= d.Value)
				{
					s_destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			RunSceneLoads();
			foreach (Action hook in EndOfFrameHooks.ToArray()) hook();
			Input.EndFrame();
			// PlayerPrefs are written at the end of every frame in which they changed, while Unity
			// by default writes them on quit or on an explicit Save.
			PlayerPrefs.Save();
		}

		/// <summary>Runs frames for that much unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.FrameStep);
			for (int i = 0; i < frames && !Application.quitRequested; i++) Frame();
		}

		/// <summary>Ends the session: destroys every object and asset and forgets all state, as a new start of the player does (statics of the given assemblies included).</summary>
		public static void Reset(params Assembly[] gameAssemblies)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null)) DestroyNow(go);
			foreach (GameObject prefab in s_prefabs.Values) MarkDestroyed(prefab);
			s_objects.Clear();
			s_prefabs.Clear();
			s_pendingStart.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_sceneLoads.Clear();
			Exceptions.Clear();
			s_fixedAccumulator = 0f;
			SceneManager.activeScene = null;
			Time.Reset();
			Application.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
			Input.ResetAll();
			foreach (Assembly a in gameAssemblies) ResetStatics(a);
		}

		static void ResetStatics(Assembly assembly)
		{
			foreach (Type t in assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unlike a fresh start, static initializers are not rerun: a field declared as
					// static int lives = 3 ends up 0, and a list or dictionary is emptied in place
					// rather than rebuilt. Static readonly fields, strings and delegates keep
					// their values. So does any other reference field whose type comes from
					// another assembly and is not a UnityEngine.Object, a list or a dictionary.
					if (f.IsLiteral || f.IsInitOnly || f.FieldType == typeof(string)) continue;
					object v = f.GetValue(null);
					if (v is IDictionary dict) dict.Clear();
					else if (v is IList list && !list.IsFixedSize) list.Clear();
					else if (!(v is Delegate) && (f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly == assembly))
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return Serialization.CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component c) Serialization.CopyFields(c, (Component)pair.Value, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is GameObject g && !ReferenceEquals(g, source)) ((GameObject)pair.Value).activeSelfValue = g.activeSelfValue;
			bool active = source.activeSelfValue;
			if (parent != null) copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.SetActive(active);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType(), true));
			copy.activeSelfValue = false;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.Attach(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = CopyHierarchy(child.gameObject, map);
				cg.transform.SetParent(copy.transform, false);
				s_objects.Remove(cg);
				s_objects.Add(cg);
			}
			return copy;
		}
	}
}
