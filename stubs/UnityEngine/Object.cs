// Stand-in for the Unity engine: objects, components and transforms, with Unity's rule that a destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame, this stub destroys at once,
		/// children first, so the object equals null right after the call.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj == null) {
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				GameObject.all.FindAll (o => (object)o.transform.parent == gameObject.transform).ForEach (Destroy);
				GameObject.all.Remove (gameObject);
				gameObject.components.ForEach (c => c.destroyed = true);
			}
			obj.destroyed = true;
		}

		public static bool operator == (Object a, Object b) {
			bool aIsNull = (object)a == null || a.destroyed;
			bool bIsNull = (object)b == null || b.destroyed;
			return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		// a RectTransform takes the place of the Transform, as in Unity
		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			if (component is Transform) {
				components.Remove (transform);
				transform = component as Transform;
			}
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return (T)(object)GetComponent (typeof(T));
		}

		public Component GetComponent (Type type) {
			return components.Find (c => type.IsInstanceOfType (c));
		}

		public static GameObject Find (string name) {
			return all.Find (o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return all.Find (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (Type type) {
			return gameObject.GetComponent (type);
		}
	}

	public class MonoBehaviour : Component
	{
	}

	// only rotation about z is kept; a child's position is its parent's position plus its local position
	public class Transform : Component
	{
		/// <summary>
		/// Setting parent here keeps localPosition, so the world position moves; Unity's parent
		/// setter keeps the world position instead.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Euler (0, 0, 0);
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 up {
			get {
				float angle = 2 * (float)Math.Atan2 (localRotation.z, localRotation.w);
				return new Vector3 (-Mathf.Sin (angle), Mathf.Cos (angle), 0);
			}
			set { localRotation = Quaternion.Euler (0, 0, (float)Math.Atan2 (-value.x, value.y) * Mathf.Rad2Deg); }
		}

		public Transform FindChild (string name) {
			GameObject child = GameObject.all.Find (o => o.name == name && o.transform.parent == this);
			return child == null ? null : child.transform;
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}
}
