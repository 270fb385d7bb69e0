// Part of the stand-in engine that replaces Unity here: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed, dying;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// The oldest live component of that type on a live game object.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.components)
				if (!c.destroyed && c.gameObject && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static void Destroy(Object o) { if (o) Engine.pendingDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		Transform myTransform;

		public string tag = "Untagged";
		public Transform transform { get { return myTransform; } }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			Engine.gameObjects.Add(this);
			myTransform = (Transform)AddComponent(typeof(Transform));
		}

		public static GameObject Find(string name)
		{
			// There is no active flag or SetActive here, unlike Unity's GameObject, so lookups
			// skip only destroyed objects.
			foreach (GameObject go in Engine.gameObjects)
				if (!go.destroyed && go.name == name) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.gameObjects.FindAll(go => !go.destroyed && go.tag == tag).ToArray();
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.attachedTo = this;
			FillSerializedFields(c);
			components.Add(c);
			Engine.components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				// Only Awake is sent here on adding; Unity also calls OnEnable when the object is
				// active.
				Engine.Send(mb, "Awake");
			}
			return c;
		}

		// Like Unity's serializer: public GUIStyle, GUISkin and RectOffset fields left null get an instance.
		static void FillSerializedFields(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
				else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin());
				else if (f.FieldType == typeof(RectOffset)) f.SetValue(c, new RectOffset());
			}
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject attachedTo;

		public GameObject gameObject { get { return attachedTo; } }
		public Transform transform { get { return attachedTo?.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public string tag { get { return attachedTo?.tag; } set { attachedTo.tag = value; } }

		public override string name
		{
			get { return attachedTo != null ? attachedTo.name : base.name; }
			set { if (attachedTo != null) attachedTo.name = value; else base.name = value; }
		}

		public bool CompareTag(string t) { return tag == t; }
		public T GetComponent<T>() where T : class { return attachedTo?.GetComponent<T>(); }
		public Component GetComponent(Type type) { return attachedTo?.GetComponent(type); }
	}

	/// <summary>
	/// There is no enabled flag here, unlike Unity's Behaviour, whose enabled property switches a
	/// behaviour's update calls on and off.
	/// </summary>
	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitingOn;
		internal int lastStep = -1;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
	}
}
