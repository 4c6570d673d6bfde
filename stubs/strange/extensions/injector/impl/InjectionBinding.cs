// Stand-in for StrangeIoC's injection binding: resolves one key (type plus optional name) to an instance.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// How one key (type plus optional name) resolves. Instances it creates are injected by the
	/// binder that made the binding (for a cross-context binding: the context that marked it).
	/// </summary>
	public class InjectionBinding : IInjectionBinding
	{
		private readonly InjectionBinder owner;
		private Type concrete;
		private object instance;
		private bool valueInjected;

		/// <summary>
		/// The binding this one replaced under the same key. A repeated <c>Bind&lt;T&gt;().ToSingleton()</c>
		/// keeps the instance the old singleton binding had already made, so everything that
		/// already holds it keeps sharing it.
		/// </summary>
		internal InjectionBinding previous;

		/// <summary>The binder whose table holds the binding (the owner, or the shared cross-context one).</summary>
		internal InjectionBinder holder;

		public InjectionBinding(InjectionBinder owner, Type key)
		{
			this.owner = owner;
			holder = owner;
			this.key = key;
			type = InjectionBindingType.DEFAULT;
		}

		public Type key { get; private set; }
		public object name { get; private set; }
		public InjectionBindingType type { get; private set; }
		public bool isCrossContext { get; private set; }

		public object value
		{
			get { return type == InjectionBindingType.VALUE ? instance : (concrete ?? key); }
		}

		public IInjectionBinding To<T>()
		{
			return To(typeof(T));
		}

		public IInjectionBinding To(object o)
		{
			var t = o as Type;
			if (t == null)
			{
				return ToValue(o);
			}
			concrete = t;
			return this;
		}

		public IInjectionBinding ToSingleton()
		{
			type = InjectionBindingType.SINGLETON;
			return this;
		}

		public IInjectionBinding ToValue(object o)
		{
			type = InjectionBindingType.VALUE;
			instance = o;
			valueInjected = false;
			previous = null;
			return this;
		}

		public IInjectionBinding ToName(object name)
		{
			holder.Rekey(this, this.name, name);
			this.name = name;
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			isCrossContext = true;
			owner.MoveToCrossContext(this);
			return this;
		}

		/// <summary>
		/// The instance: the value (injected on first use), the singleton (made on first use), or
		/// a new object each call.
		/// </summary>
		public object GetInstance()
		{
			switch (type)
			{
				case InjectionBindingType.VALUE:
					if (!valueInjected)
					{
						valueInjected = true;
						if (instance != null)
						{
							owner.InjectInto(instance);
						}
					}
					return instance;
				case InjectionBindingType.SINGLETON:
					if (instance == null)
					{
						InjectionBinding old = previous;
						previous = null;
						if (old != null && old.type == InjectionBindingType.SINGLETON && old.instance != null && old.instance.GetType() == (concrete ?? key))
						{
							instance = old.instance;
						}
						else
						{
							// Stored before injection so a dependency cycle through singletons ends.
							instance = Create();
							owner.InjectInto(instance);
						}
					}
					return instance;
				default:
					object created = Create();
					owner.InjectInto(created);
					return created;
			}
		}

		private object Create()
		{
			Type t = concrete ?? key;
			if (t.IsAbstract || t.IsInterface)
			{
				throw new InjectionException("Cannot create " + t + " for the binding of " + key + (name != null ? " named " + name : "") + ": bind it To a concrete type or a value.");
			}
			return Activator.CreateInstance(t, true);
		}
	}
}
