// Stand-in for the Unity engine: objects, the parent-child hierarchy, components and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

		/// <summary>
		/// Destruction happens at once here, and a GameObject's children are left alive; Unity
		/// delays destruction until the end of the frame and destroys the children too.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				foreach (var component in gameObject.components.ToArray())
					Destroy(component);
				gameObject.destroyed = true;
			}
			else if (obj is Component component && !component.destroyed)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour behaviour && behaviour.awoken)
					Engine.Send(behaviour, "OnDestroy");
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public Transform transform { get; }

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (parent != null)
			{
				transform.parent = parent.transform;
				parent.transform.children.Add(transform);
			}
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Deactivating an object sends no OnDisable in this stub, and neither does disabling a
		/// Behaviour, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Log(name + (value ? " shown" : " hidden"));
			if (value && activeInHierarchy)
				Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (Engine.loaded && component is MonoBehaviour behaviour && activeInHierarchy)
				Engine.Wake(behaviour);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Inactive children are searched here, unlike Unity's default, which skips inactive
		/// objects.
		/// </summary>
		public T GetComponentInChildren<T>() =>
			GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		// What a player sees of this component, for the show command; null when nothing.
		internal virtual string Describe() => null;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; internal set; }
		/// <summary>
		/// position and localPosition are stored separately here; Unity derives each from the other
		/// through the parent.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				OnEnabledChanged();
				if (value && this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
					Engine.Send(behaviour, "OnEnable");
			}
		}

		public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

		internal virtual void OnEnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) =>
			Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.clock + time });

		public void CancelInvoke() => Engine.timers.RemoveAll(timer => timer.owner == this);

		public void CancelInvoke(string methodName) =>
			Engine.timers.RemoveAll(timer => timer.owner == this && timer.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.Step(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (var coroutine in Engine.coroutines.Where(coroutine => coroutine.owner == this))
				coroutine.stopped = true;
			Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wake;
		internal bool endOfFrame, stopped;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}
