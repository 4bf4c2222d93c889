// Stand-in for the Unity engine's player loop: scenes, lifecycle order, coroutines, destruction and
// scene loading, on a fixed simulated time step. The host (example/) fills Scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene name to the function that builds it (the host's scene table).</summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Where everything the engine prints goes.</summary>
		public static Action<string> Print = Console.WriteLine;
		/// <summary>Input for the coming frames, one entry a frame, set by the host.</summary>
		public static readonly Queue<Action> InputFrames = new Queue<Action>();

		internal static List<GameObject> roots = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static bool loading;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();

		/// <summary>Runs an action at the start of a coming frame, as a message from another thread arrives.</summary>
		internal static void Later(Action action, int frames = 1) { later.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, action)); }

		/// <summary>Starts a fresh engine: empty scene, time zero, settings read again, then loads the scene.</summary>
		public static void Boot(string firstScene)
		{
			// What the last run left is gone, as when the app quits.
			foreach (GameObject go in AllObjects().ToList())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			roots = new List<GameObject>();
			coroutines = new List<Coroutine>();
			doomed = new List<KeyValuePair<Object, float>>();
			InputFrames.Clear();
			later = new List<KeyValuePair<int, Action>>();
			pendingLevel = null;
			BandLibrary.Reset();
			Time.Reset();
			Input.Reset();
			Random.Reset();
			PlayerPrefs.Reload();
			LoadScene(firstScene);
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.Reset();
			if (InputFrames.Count > 0) InputFrames.Dequeue()();
			List<KeyValuePair<int, Action>> arrived = later.Where(l => l.Key <= Time.frameCount).ToList();
			later.RemoveAll(l => l.Key <= Time.frameCount);
			foreach (var a in arrived) a.Value();
			List<Behaviour> live = AllObjects().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
			foreach (Behaviour b in live)
				if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in live)
				if (b.live && b.started) Call(b, "Update");
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.lastFrame < Time.frameCount && Ready(co)) Step(co);
			coroutines.RemoveAll(c => c.done);
			foreach (Behaviour b in live)
				if (b.live && b.started) Call(b, "LateUpdate");
			foreach (Behaviour b in live)
				if (b.live && b.started) Call(b, "OnGUI");
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in roots.ToList())
					if (!go.keepOnLoad) DestroyNow(go);
				LoadScene(level);
			}
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		static void LoadScene(string level)
		{
			Application.loadedLevelName = level;
			Print("[scene] " + level + " at " + Time.time.ToString("0.00") + " s");
			loading = true;
			try { Scenes[level](); }
			finally { loading = false; }
			foreach (GameObject go in roots.ToList()) Activate(go);
		}

		internal static void RequestLoad(string level)
		{
			if (!Scenes.ContainsKey(level))
			{
				Debug.LogError("Scene '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = level;
		}

		/// <summary>Every object in scene order, depth first.</summary>
		public static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(Walk); }

		internal static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				foreach (GameObject g in Walk(t.gameObject)) yield return g;
		}

		static bool ShouldBeLive(Behaviour b) { return !loading && !b.destroyed && b.enabledFlag && b.gameObject.activeInHierarchy; }

		internal static List<Behaviour> LiveBehaviours(GameObject go)
		{
			return Walk(go).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.live).ToList();
		}

		internal static void ApplyActivation(GameObject go, List<Behaviour> before)
		{
			foreach (Behaviour b in before)
				if (!ShouldBeLive(b)) { b.live = false; Call(b, "OnDisable"); }
			StopCoroutines(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
			Activate(go);
		}

		static void Activate(GameObject root)
		{
			if (loading) return;
			foreach (GameObject go in Walk(root).ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
				{
					if (!b.awoken && go.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
					if (!b.live && ShouldBeLive(b)) { b.live = true; Call(b, "OnEnable"); }
				}
			}
		}

		internal static void Attached(Component c)
		{
			if (c is Behaviour) Activate(c.gameObject);
		}

		/// <summary>Takes an object out of the scene and keeps it as an asset (a prefab) for Instantiate.</summary>
		public static void MakeAsset(GameObject go)
		{
			roots.Remove(go);
		}

		internal static void ScheduleDestroy(Object obj, float when) { doomed.Add(new KeyValuePair<Object, float>(obj, when)); }

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Walk(go).ToList();
				List<Behaviour> behaviours = all.SelectMany(g => g.components.OfType<Behaviour>()).ToList();
				foreach (Behaviour b in behaviours)
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
				foreach (Behaviour b in behaviours)
					if (b.awoken) Call(b, "OnDestroy");
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				roots.Remove(go);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			StopCoroutines(co => co.owner.destroyed);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.Where(c => which(c))) co.done = true;
			coroutines.RemoveAll(which);
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitingOn)
			{
				case WaitForSeconds _: return Time.time >= co.resumeTime;
				case Coroutine other: return other.done;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		static void Step(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = current;
				if (current is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderByDescending(x => arg == null ? -x.GetParameters().Length : x.GetParameters().Length)
					.FirstOrDefault(x => x.GetParameters().Length == 0 || arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
				if (m != null) return m;
			}
			return null;
		}

		static void Call(Behaviour b, string name)
		{
			string key = b.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				m = FindMethod(b.GetType(), name, null);
				if (m != null && m.GetParameters().Length != 0) m = null;
				methods[key] = m;
			}
			if (m != null) Invoke(b, m, null);
		}

		internal static void Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e) { Print("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			// Nothing in the copy wakes before all its fields are copied.
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			loading = wasLoading;
			Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.activeFlag = source.activeFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.FieldType == typeof(Transform) && t == typeof(Transform)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && t.Assembly != typeof(Engine).Assembly) continue;
					if (f.Name == "children") continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// Only UnityEngine.Object references and arrays of them are remapped to the copy; any
		/// other reference field, such as a List or a serializable class, ends up shared by the
		/// original and its clone. Unity's Instantiate instead copies serialized lists and classes
		/// by value.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return o != null && map.TryGetValue(o, out Object n) ? n : value;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
