// Stand-in for Unity's GameObject (engine not available here): a node of the hierarchy holding components, with the active flag, tags and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object in the scene. Every GameObject has a RectTransform as its transform. Adding a
	/// component to an object that is active in the hierarchy runs its Awake and OnEnable at once;
	/// on an inactive object they wait until it becomes active.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		private readonly RectTransform _transform;
		private bool _activeSelf = true;

		/// <summary>
		/// Whether the engine last saw this object active in the hierarchy (messages were sent for it).
		/// </summary>
		internal bool ActiveState;

		/// <summary>
		/// Set by DontDestroyOnLoad on the root.
		/// </summary>
		internal bool DontDestroy;

		private bool _isAsset;

		/// <summary>
		/// A prefab or data holder loaded from a bundle: outside the scene, never active in the
		/// hierarchy, not found by lookups (Instantiate makes live copies).
		/// </summary>
		internal bool IsAsset
		{
			get { return _isAsset; }
			set
			{
				_isAsset = value;
				if (value)
				{
					EngineHost.Unregister(this);
				}
			}
		}

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		/// <summary>
		/// A new root object; <paramref name="building"/> keeps it quiet (no messages) until
		/// <see cref="EngineHost.Refresh"/> is called for it.
		/// </summary>
		internal GameObject(string name, bool building)
		{
			this.name = name;
			tag = "Untagged";
			ActiveState = !building;
			_transform = new RectTransform();
			_transform.Attach(this);
			Components.Add(_transform);
			EngineHost.Register(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; }

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		/// <summary>
		/// Active itself and all its parents active.
		/// </summary>
		public bool activeInHierarchy
		{
			get
			{
				if (IsDestroyed || !_activeSelf || _isAsset)
				{
					return false;
				}
				Transform parent = _transform.parent;
				return (object)parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Sets the own active flag; becoming active in the hierarchy runs pending Awakes and
		/// OnEnable, becoming inactive runs OnDisable and stops the coroutines below.
		/// </summary>
		public void SetActive(bool value)
		{
			if (IsDestroyed || _activeSelf == value)
			{
				return;
			}
			_activeSelf = value;
			EngineHost.Refresh(this);
		}

		internal void SetActiveSelfQuiet(bool value)
		{
			_activeSelf = value;
		}

		/// <summary>
		/// Unity-4 shortcut for GetComponent&lt;Animation&gt;().
		/// </summary>
		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>
		/// Unity-4 shortcut for GetComponent&lt;ParticleSystem&gt;().
		/// </summary>
		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		/// <summary>
		/// Poses the object at a time of a clip; nothing is drawn here, so nothing changes.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time)
		{
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponentInternal(componentType, true);
		}

		/// <summary>
		/// Creates the component (and those it requires); with <paramref name="wake"/> an object
		/// active in the hierarchy gets Awake/OnEnable at once.
		/// </summary>
		internal Component AddComponentInternal(Type componentType, bool wake)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return _transform;
			}
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type requiredType = required.requiredComponent;
				if (requiredType != null && !requiredType.IsAbstract && GetComponent(requiredType) == null)
				{
					AddComponentInternal(requiredType, wake);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.Attach(this);
			Components.Add(component);
			EngineHost.Register(component);
			if (wake && ActiveState)
			{
				EngineHost.Wake(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in Components)
			{
				if (type.IsInstanceOfType(component) && !component.IsDestroyed)
				{
					return component;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(this, typeof(T), found, false, false);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>
		/// This object and its descendants depth-first; inactive ones only with <paramref name="includeInactive"/>.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, typeof(T), found, includeInactive, false);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; (object)t != null; t = t.parent)
			{
				Component component = t.gameObject.GetComponent(typeof(T));
				if ((object)component != null)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		private static void Collect<T>(GameObject go, Type type, List<T> found, bool includeInactive, bool selfOnly)
		{
			if (!includeInactive && !selfOnly && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.Components)
			{
				if (type.IsInstanceOfType(component) && !component.IsDestroyed)
				{
					found.Add((T)(object)component);
				}
			}
			if (selfOnly)
			{
				return;
			}
			foreach (Transform child in go._transform.Children)
			{
				Collect(child.gameObject, type, found, includeInactive, false);
			}
		}

		/// <summary>
		/// An active object by name, or by a path of names ("a/b") from a root.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && (object)t.parent != null && t.parent.name == parts[i - 1])
				{
					t = t.parent;
					i--;
				}
				if (i == 0 && (!name.StartsWith("/", StringComparison.Ordinal) || (object)t.parent == null))
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// First active object with the tag, else null.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Calls the named method (taking no argument or the given one) on every MonoBehaviour of this object.
		/// </summary>
		internal void SendMessage(string methodName, object value)
		{
			foreach (Component component in Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour != null && !behaviour.IsDestroyed)
				{
					MessageCache.Invoke(behaviour, methodName, value);
				}
			}
		}
	}
}
