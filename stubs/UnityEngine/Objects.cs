// Stands in for the Unity engine (UnityEngine): objects, components and the few built-in
// components that src/ calls. Not the engine's own code; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Object overrides == so that a destroyed object compares equal to null; this stub
	/// keeps plain reference equality, so only the internal destroyed flag marks a destroyed
	/// object.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal Object Copy ()
		{
			return (Object)MemberwiseClone ();
		}

		/// <summary>
		/// This stub ignores the rotation argument, whereas Unity gives the copy that rotation;
		/// only the root's world position is set.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate (original);
			Root (copy).transform.position = position;
			return copy;
		}

		/// <summary>
		/// Copies the object with its children and components; a copied field that points into the
		/// original's tree points at the copy's own part. Prefabs are kept inactive here, so the copy
		/// itself is made active.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			var copies = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (Root (original), null, copies);
			foreach (Object o in copies.Values) {
				if (o is Component && !(o is Transform)) {
					for (Type t = o.GetType (); t != typeof(Component); t = t.BaseType) {
						foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							Object value = f.GetValue (o) as Object;
							if (value != null && copies.ContainsKey (value))
								f.SetValue (o, copies [value]);
						}
					}
				}
			}
			copy.SetActive (true);
			return (T)copies [original];
		}

		static GameObject Root (Object o)
		{
			return o as GameObject ?? ((Component)o).gameObject;
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			var go = (GameObject)source.Copy ();
			go.name = parent == null ? source.name + "(Clone)" : source.name;
			go.components = new List<Component> ();
			copies [source] = go;
			foreach (Component c in source.components) {
				Component cc = (Component)c.Copy ();
				cc.awoken = false;
				if (cc is MonoBehaviour)
					((MonoBehaviour)cc).started = false;
				copies [c] = cc;
				go.Attach (cc);
			}
			go.transform = (Transform)copies [source.transform];
			go.transform.parent = null;
			go.transform.children = new List<Transform> ();
			go.transform.SetParent (parent);
			go.transform.localPosition = source.transform.localPosition;
			foreach (Transform child in source.transform.children)
				CopyTree (child.gameObject, go.transform, copies);
			return go;
		}

		/// <summary>
		/// In this stub destruction happens at once. The flag is set and a component leaves its
		/// object's list immediately, whereas Unity waits until the end of the current frame. A
		/// destroyed GameObject is only flagged here; Unity would also destroy its components and
		/// children.
		/// </summary>
		public static void Destroy (Object obj)
		{
			obj.destroyed = true;
			var c = obj as Component;
			if (c != null)
				c.gameObject.components.Remove (c);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		bool active = true;

		public Transform transform { get; internal set; }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf (components, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			Attach (transform);
			foreach (Type t in components) {
				if (t != typeof(RectTransform))
					AddComponent (t);
			}
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// The first time an object becomes active in the hierarchy its components wake up.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
			if (activeInHierarchy)
				Engine.Wake (this);
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			Engine.Register (c);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		/// <summary>
		/// Public list fields start empty, as the engine's serializer hands them over.
		/// </summary>
		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type);
			foreach (FieldInfo f in type.GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof(List<>) && f.GetValue (c) == null)
					f.SetValue (c, Activator.CreateInstance (f.FieldType));
			}
			Attach (c);
			if (activeInHierarchy)
				Engine.Wake (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal virtual void OnAwake ()
		{
		}
	}

	/// <summary>
	/// World position is the parent's position plus the local one; parents don't rotate or scale
	/// their children here.
	/// </summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get; internal set; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent)
		{
			Vector3 world = position;
			if (parent != null)
				parent.children.Remove (this);
			parent = newParent;
			if (parent != null)
				parent.children.Add (this);
			position = world;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke (string methodName, float time)
		{
			Engine.AddTimer (this, methodName, time);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.CancelTimers (this, methodName);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.AddRoutine (this, routine);
		}

		public void StartCoroutine (string methodName)
		{
			StartCoroutine ((IEnumerator)Engine.Call (this, methodName));
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5f;
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }

		internal override void OnAwake ()
		{
			isPlaying = playOnAwake;
		}

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset (string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	/// <summary>
	/// Gizmos are drawn only in the editor, which is not here: nothing is drawn.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine (Vector3 from, Vector3 to)
		{
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
