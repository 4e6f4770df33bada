// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the members that the game's scripts and host/ call, and
// GameObject.activeSelf, which the tests read the scene with.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int sNextId;
		internal readonly int mId = ++sNextId;
		internal bool mDestroyed;

		public string name { get; set; }

		private static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.mDestroyed;
		}

		// As in the engine, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
			{
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return mId;
		}

		public static void Destroy(Object obj)
		{
			Engine.DestroyAtEndOfFrame(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// Does nothing here; in Unity this keeps the object alive through a scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.Clone(original);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in go.mComponents)
				{
					if (component is T found && component)
					{
						return found;
					}
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			mComponents.Add(transform);
			Engine.Register(this);
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !mDestroyed && mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			mActiveSelf = value;
			if (!wasActive && activeInHierarchy)
			{
				Engine.Activate(this);
			}
			else if (wasActive && !activeInHierarchy)
			{
				Engine.Deactivate(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			if (activeInHierarchy && component is Behaviour behaviour)
			{
				Engine.Wake(behaviour);
			}
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			mComponents.Add(component);
			if (component is MonoBehaviour script)
			{
				Engine.Register(script);
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in mComponents)
			{
				if (component is T found && component)
				{
					return found;
				}
			}
			return null;
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, new object[0]);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, new object[] { value });
		}

		/// <summary>
		/// Matches the name alone; Unity's GameObject.Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Collider2D collider2D
		{
			get { return GetComponent<Collider2D>(); }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string value)
		{
			return gameObject.CompareTag(value);
		}
	}

	public class Behaviour : Component
	{
		private bool mEnabled = true;
		internal bool mAwoken;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
				{
					return;
				}
				mEnabled = value;
				if (mAwoken && gameObject.activeInHierarchy)
				{
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, methodName, new object[0]), methodName);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, methodName, new object[] { value }), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform mParent;
		private readonly List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		// World position: the local positions summed up the parents.
		public Vector3 position
		{
			// Parents' rotation and scale play no part here, unlike Unity's world position.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		// Setting the parent keeps the world position, as the engine does.
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 world = position;
				SetParentKeepingLocal(value);
				position = world;
			}
		}

		internal IList<Transform> Children
		{
			get { return mChildren; }
		}

		// As in the engine, a transform enumerates its children.
		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(mChildren).GetEnumerator();
		}

		internal void SetParentKeepingLocal(Transform value)
		{
			if (mParent != null)
			{
				mParent.mChildren.Remove(this);
			}
			mParent = value;
			if (mParent != null)
			{
				mParent.mChildren.Add(this);
			}
		}

		/// <summary>
		/// Matches direct children by name only; Unity's Transform.Find also follows a path such as
		/// a/b.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (Transform child in mChildren)
			{
				if (child.gameObject.name == childName)
				{
					return child;
				}
			}
			return null;
		}
	}
}
