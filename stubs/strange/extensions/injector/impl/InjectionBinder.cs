// Stand-in for StrangeIoC's injection binder: a table of bindings by type and name, and property injection.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// Bindings by (type, name), and injection of <c>[Inject]</c> properties from them.
	/// </summary>
	public class InjectionBinder : IInjectionBinder
	{
		private readonly Dictionary<BindingKey, InjectionBinding> bindings = new Dictionary<BindingKey, InjectionBinding>();

		private readonly record struct BindingKey(Type type, object name);

		public IInjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IInjectionBinding Bind(Type key)
		{
			var binding = new InjectionBinding(this, key);
			Store(binding, null);
			return binding;
		}

		public IInjectionBinding GetBinding<T>()
		{
			return GetBinding(typeof(T), null);
		}

		public IInjectionBinding GetBinding<T>(object name)
		{
			return GetBinding(typeof(T), name);
		}

		public IInjectionBinding GetBinding(Type key)
		{
			return GetBinding(key, null);
		}

		public virtual IInjectionBinding GetBinding(Type key, object name)
		{
			return FindLocal(key, name);
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T), null);
		}

		public T GetInstance<T>(object name)
		{
			return (T)GetInstance(typeof(T), name);
		}

		public object GetInstance(Type key)
		{
			return GetInstance(key, null);
		}

		/// <summary>Resolves the key; a key with no binding throws an <see cref="InjectionException"/>.</summary>
		public object GetInstance(Type key, object name)
		{
			var binding = GetBinding(key, name) as InjectionBinding;
			if (binding == null)
			{
				throw new InjectionException("No binding for " + key + (name != null ? " named " + name : "") + ".");
			}
			return binding.GetInstance();
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T), null);
		}

		public void Unbind<T>(object name)
		{
			Unbind(typeof(T), name);
		}

		public void Unbind(Type key)
		{
			Unbind(key, null);
		}

		public virtual void Unbind(Type key, object name)
		{
			bindings.Remove(new BindingKey(key, name));
		}

		public object InjectInto(object target)
		{
			return InjectInto(target, null);
		}

		/// <summary>
		/// Fills the <c>[Inject]</c> properties of <paramref name="target"/> (unnamed ones from
		/// <paramref name="overrides"/> first, if it has a value for the type), then calls its
		/// <c>[PostConstruct]</c> methods.
		/// </summary>
		public object InjectInto(object target, InjectionOverride overrides)
		{
			if (target == null)
			{
				return null;
			}
			InjectionPoints points = InjectionPoints.Of(target.GetType());
			foreach (KeyValuePair<PropertyInfo, InjectAttribute> setter in points.setters)
			{
				PropertyInfo property = setter.Key;
				object name = setter.Value.name;
				object value;
				if (name != null || overrides == null || !overrides(property.PropertyType, out value))
				{
					if (GetBinding(property.PropertyType, name) == null)
					{
						throw new InjectionException("No binding for " + property.PropertyType + (name != null ? " named " + name : "") + ", injected into " + target.GetType() + "." + property.Name + ".");
					}
					value = GetInstance(property.PropertyType, name);
				}
				property.SetValue(target, value);
			}
			foreach (MethodInfo method in points.postConstructors)
			{
				InjectionPoints.Invoke(method, target);
			}
			return target;
		}

		/// <summary>Drops every binding of this binder.</summary>
		public void Clear()
		{
			bindings.Clear();
		}

		internal InjectionBinding FindLocal(Type key, object name)
		{
			InjectionBinding binding;
			bindings.TryGetValue(new BindingKey(key, name), out binding);
			return binding;
		}

		/// <summary>Files a binding under its key here, remembering the one it replaces.</summary>
		internal void Store(InjectionBinding binding, object name)
		{
			var k = new BindingKey(binding.key, name);
			InjectionBinding old;
			if (bindings.TryGetValue(k, out old) && old != binding && binding.previous == null)
			{
				binding.previous = old;
			}
			bindings[k] = binding;
			binding.holder = this;
		}

		/// <summary>Takes a binding out of this table if it is the one filed under the key.</summary>
		internal void Remove(InjectionBinding binding, object name)
		{
			var k = new BindingKey(binding.key, name);
			InjectionBinding current;
			if (bindings.TryGetValue(k, out current) && current == binding)
			{
				bindings.Remove(k);
			}
		}

		internal void Rekey(InjectionBinding binding, object oldName, object newName)
		{
			Remove(binding, oldName);
			// The previous binding under the old key stays where it is: a named binding replaces nothing there.
			InjectionBinding previousUnderOldKey = binding.previous;
			binding.previous = null;
			if (previousUnderOldKey != null && oldName == null && FindLocal(binding.key, null) == null)
			{
				bindings[new BindingKey(binding.key, null)] = previousUnderOldKey;
			}
			Store(binding, newName);
		}

		/// <summary>Moves a binding made here to the binder shared by all contexts (none here: it stays).</summary>
		internal virtual void MoveToCrossContext(InjectionBinding binding)
		{
		}
	}
}
