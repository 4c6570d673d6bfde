// Stand-in for Unity's UnityEngine.Object (engine not available here): names, Unity's null semantics, Instantiate/Destroy/Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and converts
	/// to false, as in Unity.
	/// </summary>
	public class Object
	{
		private static int _nextInstanceId;
		private int _instanceId = Interlocked.Increment(ref _nextInstanceId);
		private string _name = string.Empty;

		/// <summary>
		/// Set once the engine destroyed this object.
		/// </summary>
		internal bool IsDestroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return _name;
		}

		internal virtual void SetName(string value)
		{
			_name = value;
		}

		public int GetInstanceID()
		{
			return _instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.IsDestroyed;
			bool yNull = (object)y == null || y.IsDestroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		/// <summary>
		/// False when null or destroyed.
		/// </summary>
		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.IsDestroyed;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && IsDestroyed);
		}

		public override int GetHashCode()
		{
			return _instanceId;
		}

		/// <summary>
		/// Clones a GameObject with its children and components (serialized fields copied, references
		/// into the cloned hierarchy redirected to the clones), a component by cloning its GameObject,
		/// or any other object field by field. The clone of an active object is awake at once.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if ((object)original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			if ((object)go != null)
			{
				return ObjectCloner.CloneGameObject(go, out _);
			}
			Component component = original as Component;
			if ((object)component != null)
			{
				Dictionary<object, object> map;
				ObjectCloner.CloneGameObject(component.gameObject, out map);
				return (Object)map[component];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy._instanceId = Interlocked.Increment(ref _nextInstanceId);
			copy._name = original._name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// Destroys the object at the end of the current frame (a GameObject with its children and
		/// components).
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj != null)
			{
				EngineHost.DestroyLater(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj != null)
			{
				EngineHost.DestroyNow(obj);
			}
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			DestroyImmediate(obj);
		}

		/// <summary>
		/// The root of the object's hierarchy survives non-additive level loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if ((object)component != null)
			{
				go = component.gameObject;
			}
			if ((object)go != null)
			{
				go.transform.root.gameObject.DontDestroy = true;
			}
		}

		/// <summary>
		/// First component of type T on an active live object, else null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T)
				{
					found.Add(go as T);
				}
				foreach (Component component in go.Components)
				{
					T match = component as T;
					if ((object)match != null)
					{
						found.Add(match);
					}
				}
			}
			return found.ToArray();
		}
	}

	/// <summary>
	/// Copies GameObject hierarchies for Instantiate (and prefabs built from bundles).
	/// </summary>
	internal static class ObjectCloner
	{
		private static readonly HashSet<Type> EngineTypes = new HashSet<Type>
		{
			typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
		};

		public static GameObject CloneGameObject(GameObject original, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(original, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				Component source = pair.Key as Component;
				if ((object)source != null)
				{
					CopyFields(source, pair.Value, map);
				}
			}
			root.name = original.name + "(Clone)";
			EngineHost.Refresh(root);
			return root;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveSelfQuiet(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyLocalData(source.transform);
			foreach (Component component in source.Components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component added = copy.AddComponentInternal(component.GetType(), false);
				Behaviour behaviour = component as Behaviour;
				if ((object)behaviour != null)
				{
					((Behaviour)added).SetEnabledQuiet(behaviour.enabled);
				}
				map[component] = added;
			}
			if ((object)parent != null)
			{
				copy.transform.AttachTo(parent);
			}
			foreach (Transform child in source.transform.Children)
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// Copies the fields Unity would serialize (public or [SerializeField]); stand-in engine
		/// components (namespace UnityEngine) copy all their fields. Events get fresh instances.
		/// </summary>
		public static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (EngineTypes.Contains(type))
				{
					continue;
				}
				bool engineType = type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !IsSerialized(field))
					{
						continue;
					}
					object value = field.GetValue(source);
					if (value != null && value.GetType().Namespace == "UnityEngine.Events" && !(value is Delegate))
					{
						value = Activator.CreateInstance(value.GetType(), true);
					}
					else
					{
						value = CopyValue(value, map);
					}
					field.SetValue(target, value);
				}
			}
		}

		private static bool IsSerialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsLiteral || (field.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(field.FieldType))
			{
				return false;
			}
			return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					object element = copy.GetValue(i);
					if (element is Object && map.TryGetValue(element, out mapped))
					{
						copy.SetValue(mapped, i);
					}
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					copy.Add(element is Object && map.TryGetValue(element, out mapped) ? mapped : element);
				}
				return copy;
			}
			return value;
		}
	}
}
