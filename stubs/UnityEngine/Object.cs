// Stand-in for the Unity engine (UnityEngine): the scene graph, objects, components and behaviours.
// Only the members the game calls; the frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps Unity's object graph in memory: each GameObject holds a component list whose first
	/// entry is its Transform, and Transforms hold parent and child links. Activation, destruction,
	/// lookups over all objects, coroutines and reflective message calls go through Engine, which
	/// drives the frame loop.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj != null) Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity ignores a child object here with a warning; this stub keeps the child's whole
			// root instead.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool activeFlag = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform)) { }
		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			Transform t = (Transform)Activator.CreateInstance(transformType);
			t.gameObject = this;
			components.Add(t);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			List<Behaviour> before = Engine.LiveBehaviours(this);
			activeFlag = value;
			Engine.ApplyActivation(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform t)
			{
				// A RectTransform takes the place of the plain Transform, keeping its place in the tree.
				Transform old = transform;
				t.localPosition = old.localPosition;
				t.localScale = old.localScale;
				t.localRotation = old.localRotation;
				t.parentT = old.parentT;
				if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
				foreach (Transform child in old.children) { child.parentT = t; t.children.Add(child); }
				components[0] = t;
				return t;
			}
			components.Add(c);
			Engine.Attached(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in Engine.Walk(this))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is T t) return t;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Messages are not sent to inactive objects.
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// A name holding '/' is matched whole here, and is not walked as a path through the
			// tree as Unity does.
			return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag(string tag)
		{
			// With no tag list, an undefined tag gives null in this stub, where Unity throws.
			return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken, started, live;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				List<Behaviour> before = Engine.LiveBehaviours(gameObject);
				enabledFlag = value;
				Engine.ApplyActivation(gameObject, before);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		/// <summary>
		/// With worldPositionStays, Unity also keeps the world rotation and scale; this stub keeps
		/// only the position.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			List<Behaviour> before = Engine.LiveBehaviours(gameObject);
			if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
			parentT = newParent;
			if (newParent != null) newParent.children.Add(this); else Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			Engine.ApplyActivation(gameObject, before);
		}

		// World position: the parent's position plus the local offset scaled by the parent's scale.
		public Vector3 position
		{
			// Unlike Unity, the parent's rotation is left out of this conversion, in both
			// directions.
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value); } }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z)); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		// Corners of the rect around its position, as a centred pivot places them.
		public void GetWorldCorners(Vector3[] corners)
		{
			Vector3 p = position, s = lossyScale;
			float hw = sizeDelta.x * s.x / 2, hh = sizeDelta.y * s.y / 2;
			corners[0] = new Vector3(p.x - hw, p.y - hh, p.z);
			corners[1] = new Vector3(p.x - hw, p.y + hh, p.z);
			corners[2] = new Vector3(p.x + hw, p.y + hh, p.z);
			corners[3] = new Vector3(p.x + hw, p.y - hh, p.z);
		}
	}

	public static class RectTransformUtility
	{
		// Screen-space overlay: world units are pixels, so a null camera maps the point unchanged.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeTime;
		internal int lastFrame = -1;
		internal bool done;
	}
}
