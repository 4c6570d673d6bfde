// Stand-in for Unity's Component (engine not available here): a part of a GameObject, with the lookups forwarded to it.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything attached to a GameObject.
	/// </summary>
	public class Component : Object
	{
		private GameObject _gameObject;

		internal void Attach(GameObject owner)
		{
			_gameObject = owner;
		}

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		internal override string GetName()
		{
			return _gameObject.name;
		}

		internal override void SetName(string value)
		{
			_gameObject.name = value;
		}

		/// <summary>
		/// Unity-4 shortcut for GetComponent&lt;Animation&gt;().
		/// </summary>
		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>
		/// Unity-4 shortcut for GetComponent&lt;Renderer&gt;().
		/// </summary>
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return _gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}
	}
}
