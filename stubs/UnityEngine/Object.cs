// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), written from the game's callers: no Unity code is here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// Unity's rule: a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(b, null))
				return a.destroyed;
			if (ReferenceEquals(a, null))
				return b.destroyed;
			return false;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here: a component gives null and then a
			// NullReferenceException, whereas Unity clones the component's object and returns the
			// copied component.
			GameObject source = original as GameObject;
			return Serializer.CloneTree(source, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Serializer.CloneTree((GameObject)original, position, rotation);
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.frameTime + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		internal bool keepOnLoad;
		private bool activeSelfValue = true;

		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || template || !activeSelfValue)
					return false;
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the [RequireComponent] types first; on an active object Awake and OnEnable run at once.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new Type[] { required.m_Type0, required.m_Type1, required.m_Type2 })
				{
					if (need != null && GetComponent(need) == null)
						AddComponent(need == typeof(Collider) ? typeof(BoxCollider) : need);
				}
			}

			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Serializer.FillEmpty(component);

			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !Engine.holding && activeInHierarchy)
				Engine.Activate(behaviour);
			return component;
		}

		/// <summary>
		/// A destroyed object still answers with the components it had, so a handler left subscribed to
		/// a static event by an earlier start of the game does no harm.
		/// </summary>
		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component) && (!component.destroyed || destroyed))
					return component;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		/// <summary>
		/// This object first, then its active children.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			// This object's own component is returned even when the object is inactive; Unity
			// returns components found on active objects only.
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children)
			{
				if (!child.gameObject.activeInHierarchy)
					continue;
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>
		/// Calls the method on every script of this object, disabled ones included.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour && Engine.Send((MonoBehaviour)component, methodName, value))
					received = true;
			}
			if (!received)
				Debug.LogWarning("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
			{
				// A tag that is not defined gives null in this stub, unlike Unity, which throws.
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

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

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour == null || !behaviour.awoken)
					return;
				if (value)
					Engine.Activate(behaviour);
				else
					Engine.Deactivate(behaviour);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool live;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	/// <summary>
	/// Position and rotation are world values; the parent is kept for the hierarchy alone.
	/// </summary>
	public sealed class Transform : Component
	{
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Quaternion localRotation
		{
			// This reads and writes the world rotation, so under a rotated parent it differs from
			// Unity's localRotation, which is relative to the parent.
			get { return rotation; }
			set { rotation = value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (parentValue != null)
					parentValue.children.Remove(this);
				parentValue = value;
				if (value == null)
					return;
				value.children.Add(this);
				if (value.gameObject.template)
					Engine.MakeTemplate(gameObject);
			}
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(direction);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>
	/// A running coroutine: null waits a frame, WaitForSeconds waits in scaled time, WaitForFixedUpdate
	/// waits for the next physics step.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		internal bool done;
		internal bool waitsFixed;
		private double resumeAt;
		private int resumeFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready(bool fixedStep)
		{
			if (waitsFixed)
				return fixedStep;
			return !fixedStep && Engine.frameCount >= resumeFrame && Engine.frameTime >= resumeAt;
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.Report(e);
				more = false;
			}
			if (!more)
			{
				done = true;
				return;
			}
			object current = routine.Current;
			waitsFixed = current is WaitForFixedUpdate;
			WaitForSeconds wait = current as WaitForSeconds;
			resumeAt = wait != null ? Engine.frameTime + wait.seconds : 0;
			resumeFrame = Engine.frameCount + 1;
		}
	}
}
