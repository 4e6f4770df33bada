// Stand-in for the Unity engine's player loop: lifecycle messages, message lookup by name,
// coroutines, 2D triggers, cloning and destruction, and the frame step that host/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private class Timer
		{
			public double At;
			public Action Action;
		}

		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> sScripts = new List<MonoBehaviour>();
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly List<Timer> sTimers = new List<Timer>();
		private static readonly List<Object> sToDestroy = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		private static HashSet<long> sTouching = new HashSet<long>();
		private static double sTime;
		private static int sFrame;

		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
		}

		internal static void Register(MonoBehaviour script)
		{
			sScripts.Add(script);
		}

		internal static List<GameObject> Objects()
		{
			sObjects.RemoveAll(go => go.mDestroyed);
			return new List<GameObject>(sObjects);
		}

		// Runs one frame of dt seconds: timers, Start, Update, coroutines, triggers, OnGUI, destroys.
		public static void Step(float dt)
		{
			sFrame++;
			sTime += dt;
			Time.deltaTime = dt;
			Time.time = (float)sTime;

			foreach (Timer timer in sTimers.FindAll(t => t.At <= sTime + 1e-6))
			{
				sTimers.Remove(timer);
				timer.Action();
			}

			sScripts.RemoveAll(s => s.mDestroyed);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>(sScripts);
			foreach (MonoBehaviour script in scripts)
			{
				if (Running(script) && !script.mStarted)
				{
					script.mStarted = true;
					Send(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (Running(script) && script.mStarted)
				{
					Send(script, "Update");
				}
			}

			sCoroutines.RemoveAll(c => c.mDone);
			foreach (Coroutine coroutine in new List<Coroutine>(sCoroutines))
			{
				if (!coroutine.mDone && coroutine.mFrame < sFrame && coroutine.mResumeAt <= sTime + 1e-6)
				{
					Advance(coroutine);
				}
			}

			// Trigger messages are sent here, after Update and the coroutines, whereas Unity sends
			// them in its physics step before Update.
			Triggers();

			foreach (MonoBehaviour script in scripts)
			{
				if (Running(script) && script.mStarted)
				{
					Send(script, "OnGUI");
				}
			}

			foreach (Object obj in new List<Object>(sToDestroy))
			{
				DestroyNow(obj);
			}
			sToDestroy.Clear();
			Input.Release();
		}

		// A press of the mouse button at a screen point, seen by the next frame only.
		public static void Press(float x, float y)
		{
			Input.Press(new Vector3(x, y, 0));
		}

		internal static void After(float seconds, Action action)
		{
			sTimers.Add(new Timer { At = sTime + seconds, Action = action });
		}

		private static bool Running(Behaviour behaviour)
		{
			return behaviour && behaviour.mAwoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		internal static void Wake(Behaviour behaviour)
		{
			if (!behaviour.mAwoken)
			{
				behaviour.mAwoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
			{
				Send(behaviour, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component component in new List<Component>(go.mComponents))
			{
				if (component is Behaviour behaviour && go.activeInHierarchy)
				{
					Wake(behaviour);
				}
			}
			foreach (Transform child in new List<Transform>(go.transform.Children))
			{
				if (child.gameObject.activeInHierarchy)
				{
					Activate(child.gameObject);
				}
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component component in new List<Component>(go.mComponents))
			{
				StopCoroutines(component, null);
				if (component is Behaviour behaviour && behaviour.mAwoken && behaviour.enabled)
				{
					Send(behaviour, "OnDisable");
				}
			}
			foreach (Transform child in new List<Transform>(go.transform.Children))
			{
				if (child.gameObject.mActiveSelf)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		internal static void DestroyAtEndOfFrame(Object obj)
		{
			sToDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component component = (Component)obj;
				if (component is Behaviour behaviour && Running(behaviour))
				{
					Send(behaviour, "OnDisable");
				}
				StopCoroutines(component, null);
				component.gameObject.mComponents.Remove(component);
				component.mDestroyed = true;
				return;
			}
			if (go.activeInHierarchy)
			{
				Deactivate(go);
			}
			go.transform.SetParentKeepingLocal(null);
			MarkDestroyed(go);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.mDestroyed = true;
			foreach (Component component in go.mComponents)
			{
				StopCoroutines(component, null);
				component.mDestroyed = true;
			}
			foreach (Transform child in go.transform.Children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		// Messages are looked up by name from the most derived type up, private ones included.
		private static MethodInfo Find(Type type, string methodName)
		{
			if (sMethods.TryGetValue((type, methodName), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName)
					{
						found = method;
						break;
					}
				}
			}
			sMethods[(type, methodName)] = found;
			return found;
		}

		internal static void Send(Component target, string methodName, params object[] args)
		{
			if (target is MonoBehaviour && Find(target.GetType(), methodName) != null)
			{
				Invoke(target, methodName, args);
			}
		}

		/// <summary>
		/// No error is logged when no script has the method, unlike Unity's SendMessage, whose
		/// default option requires a receiver.
		/// </summary>
		internal static void SendMessage(GameObject go, string methodName, object[] args)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in new List<Component>(go.mComponents))
			{
				// As in the engine, disabled scripts get messages too.
				if (component is MonoBehaviour script && component)
				{
					Send(script, methodName, args);
				}
			}
		}

		internal static object Invoke(Component target, string methodName, object[] args)
		{
			MethodInfo method = Find(target.GetType(), methodName);
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = i < args.Length ? args[i] : parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
			}
			try
			{
				return method.Invoke(target, values);
			}
			catch (TargetInvocationException e)
			{
				// As the engine does, an exception in a message is logged and the frame goes on.
				Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + methodName + ": " + e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// A yielded Coroutine resumes this one on the next frame, like any yield other than
		/// WaitForSeconds; Unity waits for the nested coroutine to finish.
		/// </summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { mOwner = owner, mRoutine = routine, mName = methodName };
			sCoroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine coroutine)
		{
			if (!coroutine.mRoutine.MoveNext())
			{
				coroutine.mDone = true;
				return;
			}
			WaitForSeconds wait = coroutine.mRoutine.Current as WaitForSeconds;
			coroutine.mFrame = sFrame;
			coroutine.mResumeAt = sTime + (wait == null ? 0 : wait.mSeconds);
		}

		internal static void StopCoroutines(Component owner, string methodName)
		{
			foreach (Coroutine coroutine in sCoroutines)
			{
				if (coroutine.mOwner == owner && (methodName == null || coroutine.mName == methodName))
				{
					coroutine.mDone = true;
				}
			}
		}

		// Each frame, overlapping enabled box colliders get OnTriggerEnter2D, then OnTriggerStay2D.
		private static void Triggers()
		{
			// Unlike Unity, only BoxCollider2D is checked, a pair triggers without any
			// Rigidbody2D, and OnTriggerExit2D is never sent when a pair stops overlapping.
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in Objects())
			{
				BoxCollider2D box = go.activeInHierarchy ? go.GetComponent<BoxCollider2D>() : null;
				if (box != null && box.enabled)
				{
					boxes.Add(box);
				}
			}
			HashSet<long> touching = new HashSet<long>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i];
					BoxCollider2D b = boxes[j];
					if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !Overlap(a, b))
					{
						continue;
					}
					long key = ((long)a.mId << 32) | (uint)b.mId;
					touching.Add(key);
					string message = sTouching.Contains(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					SendMessage(a.gameObject, message, new object[] { b });
					SendMessage(b.gameObject, message, new object[] { a });
				}
			}
			sTouching = touching;
		}

		private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 pa = a.transform.position;
			Vector3 pb = b.transform.position;
			// Sizes are used as set and rotation is ignored, whereas Unity's box collider scales
			// with its transform.
			return Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y;
		}

		// A deep copy of a hierarchy; references inside it point at the copies.
		internal static T Clone<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			SetActiveFlags(source, copy);
			copy.name = source.name + "(Clone)";
			if (copy.activeInHierarchy)
			{
				Activate(copy);
			}
			return (T)copies[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.mActiveSelf = false;
			copy.tag = source.tag;
			copy.transform.SetParentKeepingLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.mComponents)
			{
				if (!(component is Transform))
				{
					Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
					copy.Attach(clone);
					copies[component] = clone;
				}
			}
			foreach (Transform child in source.transform.Children)
			{
				CloneTree(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		private static void SetActiveFlags(GameObject source, GameObject copy)
		{
			copy.mActiveSelf = source.mActiveSelf;
			for (int i = 0; i < source.transform.Children.Count; i++)
			{
				SetActiveFlags(source.transform.Children[i].gameObject, copy.transform.Children[i].gameObject);
			}
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
		{
			// Unlike Unity's Instantiate, which copies only serialized fields, this copies every
			// field of the script's own classes, private and unserialized ones included. For a
			// MonoBehaviour the walk stops before Behaviour, so a disabled script's clone starts
			// enabled, while Unity keeps it disabled.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.Name != "mAwoken")
					{
						field.SetValue(to, Remap(field.GetValue(from), copies));
					}
				}
			}
		}

		/// <summary>
		/// Only direct Object references and Object arrays are pointed at the copies; Unity also
		/// remaps references held in lists and in nested serialized classes.
		/// </summary>
		private static object Remap(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object obj && copies.TryGetValue(obj, out Object copy))
			{
				return copy;
			}
			if (value is Object[] array)
			{
				Array result = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(Remap(array[i], copies), i);
				}
				return result;
			}
			return value;
		}
	}
}
