// Plain stand-in of the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): no rendering, only what the game's scripts call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string mName = "";
		internal bool destroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return this == (other as Object);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name;
		}

		/// <summary>
		/// Deep copy of a GameObject with its children and copies of their components. Public fields
		/// are copied; references into the copied hierarchy point at the copies, delegates are not
		/// copied, and private fields keep their initial values, as Unity's serialization does.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			GameObject source = original as GameObject;
			// Unlike Unity, whose Instantiate also accepts a Component and returns the copy of
			// that component on a cloned GameObject, this stub only copies GameObjects and throws
			// ArgumentException for anything else.
			if (source == null)
				throw new ArgumentException ("Instantiate takes a GameObject here");
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields (pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			EngineLoop.AwakeTree (copy);
			return copy;
		}

		private static GameObject CloneTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map [source] = copy;
			map [source.transform] = copy.transform;
			copy.transform.SetParentKeepLocal (parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance (c.GetType ());
				copy.Attach (cc);
				map [c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray ())
				CloneTree (child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields (Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof(Component) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (typeof(Delegate).IsAssignableFrom (f.FieldType))
						continue;
					f.SetValue (to, CopyValue (f.GetValue (from), map));
				}
			}
		}

		private static object CopyValue (object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals (obj, null))
				return map.ContainsKey (obj) ? map [obj] : obj;
			Array array = value as Array;
			if (array != null) {
				Array a = (Array)array.Clone ();
				for (int i = 0; i < a.Length; i++)
					a.SetValue (CopyValue (a.GetValue (i), map), i);
				return a;
			}
			IList list = value as IList;
			if (list != null) {
				IList l = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					l.Add (CopyValue (item, map));
				return l;
			}
			return value;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject go in GameObject.scene) {
				if (!go.activeInHierarchy)
					continue;
				T found = go.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>Every object of the scene, in creation order; assets are not in it.</summary>
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		private Transform mTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			mTransform = new Transform ();
			Attach (mTransform);
			scene.Add (this);
		}

		public Transform transform { get { return mTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy {
			get {
				for (Transform t = mTransform; t != null; t = t.parent)
					if (!t.gameObject.activeSelf)
						return false;
				return !destroyed;
			}
		}

		public bool CompareTag (string tag)
		{
			return this.tag == tag;
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value)
				EngineLoop.AwakeTree (this);
		}

		internal void Attach (Component c)
		{
			c.mGameObject = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Attach (c);
			EngineLoop.AwakeTree (this);
			return c;
		}

		public T GetComponent<T> () where T : Object
		{
			foreach (Component c in components)
				if (c is T)
					return c as T;
			return null;
		}

		public T GetComponentInChildren<T> () where T : Object
		{
			T found = GetComponent<T> ();
			if (found != null)
				return found;
			// This stub also searches inactive children, whereas Unity's GetComponentInChildren
			// without includeInactive returns only components found on active GameObjects.
			foreach (Transform child in mTransform.children) {
				found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Calls the named method, of any visibility, on each MonoBehaviour here.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					b.Message (methodName, value == null ? new object[0] : new object[] { value });
			}
		}

		internal void MarkAsset ()
		{
			scene.Remove (this);
			foreach (Transform child in mTransform.children)
				child.gameObject.MarkAsset ();
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }

		public Transform transform { get { return mGameObject.transform; } }

		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

		/// <summary>The old shortcut to this object's Rigidbody.</summary>
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public T GetComponent<T> () where T : Object
		{
			return mGameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : Object
		{
			return mGameObject.GetComponentInChildren<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal bool awoken;
		internal bool started;

		/// <summary>Calls a message method by name, as the engine does; a missing one is skipped.</summary>
		internal void Message (string methodName, object[] args)
		{
			string key = GetType ().FullName + "." + methodName + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = GetType (); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == methodName && candidate.GetParameters ().Length == args.Length)
							m = candidate;
				methods [key] = m;
			}
			// This stub skips a method that no component defines without any message, whereas
			// Unity's SendMessage by default logs an error when it finds no receiver.
			if (m == null)
				return;
			try {
				m.Invoke (this, args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
