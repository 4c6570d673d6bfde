// Stand-in for Unity's Transform (engine not available here): the hierarchy (parent, ordered children) and position data as plain values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Parent/child links of a GameObject and its placement. Positions are plain data: the world
	/// position is the parent's plus the local one (rotation and scale are only stored).
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return (object)_parent == null ? this : _parent.root; }
		}

		public Vector3 position
		{
			get { return (object)_parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = (object)_parent == null ? value : value - _parent.position; }
		}

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		public int childCount
		{
			get { return Children.Count; }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// Moves this object under <paramref name="parent"/> (last sibling); the world position stays
		/// when asked. Activity in the hierarchy follows the new parent.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			AttachTo(parent);
			if (worldPositionStays)
			{
				position = world;
			}
			EngineHost.Refresh(gameObject);
		}

		/// <summary>
		/// Re-links without messages or position changes.
		/// </summary>
		internal void AttachTo(Transform parent)
		{
			if ((object)_parent != null)
			{
				_parent.Children.Remove(this);
			}
			_parent = parent;
			if ((object)parent != null)
			{
				parent.Children.Add(this);
			}
		}

		internal void CopyLocalData(Transform source)
		{
			localPosition = source.localPosition;
			localScale = source.localScale;
			localRotation = source.localRotation;
			RectTransform from = source as RectTransform;
			RectTransform to = this as RectTransform;
			if ((object)from != null && (object)to != null)
			{
				to.anchoredPosition = from.anchoredPosition;
				to.sizeDelta = from.sizeDelta;
				to.anchorMin = from.anchorMin;
				to.anchorMax = from.anchorMax;
				to.pivot = from.pivot;
			}
		}

		public Transform GetChild(int index)
		{
			return Children[index];
		}

		/// <summary>
		/// A descendant by a path of names ("a/b"), else null.
		/// </summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.FindDirectChild(part);
				if ((object)current == null)
				{
					return null;
				}
			}
			return current;
		}

		/// <summary>
		/// Unity-4 name of Find.
		/// </summary>
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		private Transform FindDirectChild(string name)
		{
			foreach (Transform child in Children)
			{
				if (child.name == name && !child.IsDestroyed)
				{
					return child;
				}
			}
			return null;
		}

		public void SetAsFirstSibling()
		{
			if ((object)_parent != null)
			{
				_parent.Children.Remove(this);
				_parent.Children.Insert(0, this);
			}
		}

		public void SetAsLastSibling()
		{
			if ((object)_parent != null)
			{
				_parent.Children.Remove(this);
				_parent.Children.Add(this);
			}
		}

		/// <summary>
		/// Rotation is only stored here, so this keeps the rotation as it is.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
		}

		public void Translate(Vector3 translation)
		{
			localPosition = localPosition + translation;
		}

		/// <summary>
		/// The direct children in sibling order.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(Children).GetEnumerator();
		}
	}
}
