// Stand-in for the Unity engine: objects, the scene that holds them, and the scripts' base classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal virtual bool alive { get { return true; } }

		public static implicit operator bool(Object o)
		{
			return !(o is null) && o.alive;
		}

		// A destroyed object counts as null.
		public static bool operator ==(Object a, Object b)
		{
			return !a || !b ? !a == !b : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// Clones the object with its children and components, and points the clone's fields that
		// pointed inside the original at the clone's own parts.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> parts = GameObject.Under(root.transform).ToList();
			foreach(GameObject part in parts)
			{
				GameObject copy = (GameObject)part.MemberwiseClone();
				copy.components = part.components.Select(c => { object k = c.MemberwiseClone(); map[c] = k; return (Component)k; }).ToList();
				map[part] = copy;
				GameObject.all.Add(copy);
			}
			foreach(object copy in map.Values)
				for(Type t = copy.GetType(); t != typeof(object); t = t.BaseType)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(copy), map));
			GameObject clone = (GameObject)map[root];
			clone.prefab = false;
			clone.name = root.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach(GameObject part in parts)
				((GameObject)map[part]).Awaken();
			return clone;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object copy;
			if(value is Array array)
			{
				array = (Array)array.Clone();
				for(int i = 0; i < array.Length; i++)
					array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			return value != null && map.TryGetValue(value, out copy) ? copy : value;
		}

		// Takes effect at the frame's end.
		public static void Destroy(Object obj)
		{
			// Only whole game objects are accepted here. Destroying a component throws an
			// InvalidCastException in this stub, whereas Unity removes just that component.
			Application.destroyed.Add((GameObject)obj);
		}

		/// <summary>
		/// Takes only a game object here. Unity also accepts a component and keeps its game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return GameObject.Live().SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool destroyed, kept;
		public bool prefab; // stand-in: a prefab asset stays out of the scene until instantiated
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		internal override bool alive { get { return !destroyed; } }

		internal GameObject Root()
		{
			Transform t = transform;
			while(!(t.parent is null))
				t = t.parent;
			return t.gameObject;
		}

		internal bool live { get { return !destroyed && !Root().prefab; } }

		internal static IEnumerable<GameObject> Live()
		{
			return all.Where(g => g.live).ToList();
		}

		// The object of root and every object below it.
		internal static IEnumerable<GameObject> Under(Transform root)
		{
			return all.Where(g => { Transform t = g.transform; while(!(t is null) && !ReferenceEquals(t, root)) t = t.parent; return !(t is null); }).ToList();
		}

		internal void Awaken()
		{
			foreach(Component c in components.ToList())
			{
				if(!c.awoken)
				{
					c.awoken = true;
					c.Awaken();
				}
			}
		}

		/// <summary>
		/// This stub does not call Awake when a component is added. Awake waits for the level load
		/// or Instantiate. Unity calls Awake at once on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			return Live().FirstOrDefault(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool alive { get { return gameObject.alive; } }

		internal virtual void Awaken()
		{
		}

		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return GameObject.Under(transform).Where(g => g.live).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		internal override void Awaken()
		{
			Call("Awake");
		}

		// Runs the script's own Awake, Start, FixedUpdate or Update, where it has one.
		internal void Call(string method)
		{
			MethodInfo m;
			if(!methods.TryGetValue((GetType(), method), out m))
				methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if(m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored. Unity adds the required component whenever the script is added.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
