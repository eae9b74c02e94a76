// A plain stand-in for Unity's engine, written for this project: objects, components and the scene tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool dead;

		public virtual string name { get; set; }

		internal virtual bool IsDead { get { return dead; } }

		/// <summary>
		/// Puts a copy of a prefab or scene object into the scene, children and components included.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here; unlike Unity, which also instantiates a
			// component's object, a component throws InvalidCastException.
			GameObject copy = ((GameObject)original).Clone();
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.AddRoot(copy);
			Engine.Log("created: " + copy.name + " at " + position);
			return copy;
		}

		/// <summary>
		/// The object leaves the scene at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// Unlike Unity, which removes just that component, destroying a component throws
			// InvalidCastException here.
			Engine.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		static bool Same(Object a, Object b)
		{
			bool aNull = (object)a == null, bNull = (object)b == null;
			if (aNull || bNull) {
				return aNull ? bNull || b.IsDead : a.IsDead;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, kept;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			if (inScene) {
				Engine.AddRoot(this);
			}
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public bool activeInHierarchy {
			get { return !dead && activeSelf && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity's Find also reads a name with '/' as a path down
			// the hierarchy.
			return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.ActiveObjects().FirstOrDefault(go => go.tag == tag);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) {
				return;
			}
			activeSelf = value;
			if (transform.root.gameObject.inScene && !Engine.building) {
				Engine.Log((value ? "shown: " : "hidden: ") + name);
			}
		}

		/// <summary>
		/// Copies public fields, as Unity serializes them; private ones keep their initializers.
		/// </summary>
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name, false);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			foreach (Component c in components) {
				if (c is Transform) {
					continue;
				}
				Component clone = (Component)Activator.CreateInstance(c.GetType());
				foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					field.SetValue(clone, field.GetValue(c));
				}
				copy.Attach(clone);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone().transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool IsDead { get { return gameObject.IsDead; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Looks on this object, then down through its active children.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found == null && child.gameObject.activeSelf) {
					found = child.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		/// <summary>
		/// Looks on this object, then up through its parents.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			T found = GetComponent<T>();
			if (found == null && transform.parent != null) {
				found = transform.parent.GetComponentInParent<T>();
			}
			return found;
		}

		/// <summary>
		/// The engine's own work for this component each frame, after Update.
		/// </summary>
		internal virtual void Step()
		{
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(string methodName)
		{
			Engine.StartCoroutine(this, methodName);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		public Quaternion rotation;

		public Transform parent { get; private set; }

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position {
			// Adds the parents' offsets only; unlike Unity, no parent rotation or scale changes
			// the world position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// Keeps the world position unless worldPositionStays is false.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parent != null) {
				parent.children.Remove(this);
			}
			Engine.roots.Remove(gameObject);
			parent = newParent;
			newParent.children.Add(this);
			if (worldPositionStays) {
				position = world;
			}
		}

		public Transform FindChild(string name)
		{
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}
}
