/*
 * Stand-in for the Unity engine: objects, game objects, components and transforms. A game object
 * holds its components in the order they were added; the Engine class runs their messages.
 * Instantiate copies a prefab template with its children as the engine's serializer would: lists,
 * arrays and [Serializable] objects are copied, references to the copied objects point at the copies,
 * and references to other engine objects (assets) stay shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _lastId;

		internal readonly int id = ++_lastId;
		internal bool destroyed;

		public virtual string name { get; set; }

		// False for null and for destroyed objects, as the engine compares them.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static Object Instantiate(Object original)
		{
			GameObject template = original as GameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(template, copies);
			copy.name = template.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			return copy;
		}

		static GameObject CopyObject(GameObject template, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(template.name, false);
			copy.tag = template.tag;
			copy.active = template.active;
			copies[template] = copy;
			foreach (Component component in template.components)
			{
				copies[component] = copy.AddComponent(component.GetType());
			}
			foreach (Transform child in template.transform.children)
			{
				CopyObject(child.gameObject, copies);
			}
			return copy;
		}

		// The fields of the object's own classes, down to the engine's Object whose state stays apart.
		static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					CopyField(field, from, to, copies);
				}
			}
		}

		static void CopyField(FieldInfo field, object from, object to, Dictionary<Object, Object> copies)
		{
			if (field.IsNotSerialized || field.IsInitOnly)
			{
				return;
			}
			object value = field.GetValue(from);
			// Other objects, such as a dictionary, keep what the new component's constructor made.
			if (value == null || value is string || field.FieldType.IsValueType || value is Object || value is IList
				|| (field.FieldType.IsSerializable && field.FieldType.Assembly != typeof(object).Assembly))
			{
				field.SetValue(to, CopyValue(value, copies));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			Object engineObject = value as Object;
			if (engineObject != null)
			{
				Object copy;
				return copies.TryGetValue(engineObject, out copy) ? copy : engineObject;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
				}
				return arrayCopy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					listCopy.Add(CopyValue(item, copies));
				}
				return listCopy;
			}
			object objectCopy = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, objectCopy, copies);
			return objectCopy;
		}

		// Takes effect at the end of the frame; a game object goes with its children.
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// The array's element type is the given type, so it can be cast to that type's array.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.Live().FindAll(c => type.IsInstanceOfType(c));
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = found[i];
			}
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		Transform _transform;

		public string tag = "Untagged";
		public bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				AddComponent<Transform>();
			}
		}

		public Transform transform { get { return _transform; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Active itself and under active parents.
		internal bool activeInHierarchy
		{
			get { return active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (component is Transform)
			{
				_transform = (Transform)component;
			}
			Engine.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject primitive = new GameObject(type.ToString());
			Mesh mesh = new Mesh();
			mesh.name = type.ToString();
			primitive.AddComponent<MeshFilter>().mesh = mesh;
			primitive.AddComponent<MeshRenderer>();
			primitive.AddComponent<BoxCollider>();
			return primitive;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject
		{
			get { return gameObjectField; }
			internal set { gameObjectField = value; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
	}

	// Positions are world positions: moving a parent leaves its children where they are.
	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if (_parent != null)
				{
					_parent.children.Add(this);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform FindChild(string name)
		{
			return children.Find(child => child.name == name);
		}
	}
}
