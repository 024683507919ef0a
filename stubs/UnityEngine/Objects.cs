// A plain stand-in for the Unity engine: objects, components, the transform hierarchy and
// copying (Instantiate), run by Engine as Unity would run them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// This stub overrides only the bool conversion, not == or !=. A destroyed object compared to
	/// null with == gives false here, unlike Unity, where it gives true. Use the bool test to check
	/// whether an object is still alive.
	/// </summary>
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>False for null and for destroyed objects, as in Unity.</summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		/// <summary>
		/// Gives only the name, unlike Unity, which appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		/// <summary>
		/// Copies the original's whole hierarchy with its components' public and [SerializeField]
		/// fields; references into the original point into the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					copyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return (T)map[original];
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform rect) {
				((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
			}
			foreach (Component c in source.components.Skip(1)) {
				map[c] = copy.attach(c.GetType());
			}
			foreach (Transform child in source.transform) {
				copyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void copyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
					if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && isSerializable(f.FieldType)) {
						f.SetValue(copy, copyValue(f.GetValue(source), map));
					}
				}
			}
		}

		static bool isSerializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || t.IsDefined(typeof(SerializableAttribute), false);

		static object copyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) {
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue(copyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value != null && !value.GetType().IsValueType && !(value is string)) {
				object copy = Activator.CreateInstance(value.GetType(), true);
				copyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

		/// <summary>The active objects' components of that type, as an array of that element type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isPrefab;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			Engine.objects.Add(this);
			foreach (Type t in components.Where(t => t != typeof(RectTransform))) {
				AddComponent(t);
			}
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Awake runs for components whose object becomes active for the first time.</summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) {
				Engine.Awaken(this);
			}
		}

		internal Component attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = attach(type);
			Engine.Awaken(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		/// <summary>
		/// Searches the whole subtree, inactive children included. Unity's
		/// GetComponentInChildren&lt;T&gt;() skips inactive objects unless includeInactive is
		/// passed.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found == null) {
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		/// <summary>Calls the method of that name, private ones too, on every behaviour of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!Engine.Send(this, methodName, value)) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The result of Engine.Send is ignored, so nothing is logged when no component in the
		/// subtree has the method. Unity's BroadcastMessage defaults to RequireReceiver, which logs
		/// an error in that case.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null)
		{
			if (activeInHierarchy) {
				Engine.Send(this, methodName, value);
				foreach (Transform child in transform) {
					child.gameObject.BroadcastMessage(methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			// Only the world position and rotation are kept. localScale is left unchanged, unlike
			// Unity, which also adjusts the local scale so that the world scale stays the same.
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? p : parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(divide(p.x, localScale.x), divide(p.y, localScale.y), divide(p.z, localScale.z));
		}

		static float divide(float a, float b) => b == 0 ? 0 : a / b;

		/// <summary>Rotates around the object's own axes.</summary>
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Translate(Vector3 translation) => position += rotation * translation;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it calls neither OnEnable nor OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Waits in scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}
}
