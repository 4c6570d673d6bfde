// Stand-in for StrangeIoC's mediation binder: gives registering views their mediators.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.framework.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	/// <summary>
	/// A context's mediation binder. When a view registers (<see cref="MediationEvent.AWAKE"/>),
	/// the view is injected; then for each mediator type bound to the view's exact type, the
	/// mediator component is added to the view's GameObject (Unity calls its Awake/OnEnable
	/// then), injected (properties whose type accepts the view get the view, everything else
	/// comes from the injection binder) and gets PreRegister and OnRegister. When the view is
	/// destroyed (<see cref="MediationEvent.DESTROYED"/>), its mediators get OnRemove and are
	/// destroyed.
	/// </summary>
	public class MediationBinder : IMediationBinder
	{
		private readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
		private readonly Dictionary<IView, List<Mediator>> mediators = new Dictionary<IView, List<Mediator>>(ReferenceEqualityComparer.Instance);

		/// <summary>The injection binder of the owning context.</summary>
		public IInjectionBinder injectionBinder { get; set; }

		/// <summary>The GameObject of the owning context's view, handed to every mediator.</summary>
		public GameObject contextView { get; set; }

		public IMediationBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		/// <summary>A new binding for the view type, replacing one this binder already had for it.</summary>
		public IMediationBinding Bind(object key)
		{
			var binding = new MediationBinding(key);
			bindings[(Type)key] = binding;
			return binding;
		}

		public IMediationBinding BindView<T>() where T : MonoBehaviour
		{
			return Bind(typeof(T));
		}

		public IMediationBinding GetBinding<T>()
		{
			return GetBinding(typeof(T));
		}

		public IMediationBinding GetBinding(object key)
		{
			MediationBinding binding;
			bindings.TryGetValue((Type)key, out binding);
			return binding;
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T));
		}

		public void Unbind(object keyOrBinding)
		{
			var binding = keyOrBinding as IBinding;
			bindings.Remove((Type)(binding != null ? binding.key : keyOrBinding));
		}

		IBinding IBinder.Bind<T>()
		{
			return Bind<T>();
		}

		IBinding IBinder.Bind(object key)
		{
			return Bind(key);
		}

		IBinding IBinder.GetBinding<T>()
		{
			return GetBinding<T>();
		}

		IBinding IBinder.GetBinding(object key)
		{
			return GetBinding(key);
		}

		/// <summary>AWAKE registers the view (injection, mediators); DESTROYED removes its mediators. Other events do nothing.</summary>
		public void Trigger(MediationEvent evt, IView view)
		{
			switch (evt)
			{
				case MediationEvent.AWAKE:
					Register(view);
					break;
				case MediationEvent.DESTROYED:
					Remove(view);
					break;
			}
		}

		private void Register(IView view)
		{
			if (mediators.ContainsKey(view))
			{
				return;
			}
			injectionBinder.InjectInto(view);
			var added = new List<Mediator>();
			mediators[view] = added;

			MediationBinding binding;
			var behaviour = view as MonoBehaviour;
			if (behaviour == null || !bindings.TryGetValue(view.GetType(), out binding))
			{
				return;
			}
			foreach (object mediatorType in (object[])binding.value)
			{
				var mediator = (Mediator)behaviour.gameObject.AddComponent((Type)mediatorType);
				added.Add(mediator);
				InjectionOverride viewFirst = (Type wanted, out object value) =>
				{
					value = view;
					return wanted.IsInstanceOfType(view);
				};
				var binder = injectionBinder as InjectionBinder;
				if (binder != null)
				{
					binder.InjectInto(mediator, viewFirst);
				}
				else
				{
					injectionBinder.InjectInto(mediator);
				}
				mediator.contextView = contextView;
				mediator.PreRegister();
				mediator.OnRegister();
			}
		}

		private void Remove(IView view)
		{
			List<Mediator> list;
			if (!mediators.TryGetValue(view, out list))
			{
				return;
			}
			mediators.Remove(view);
			foreach (Mediator mediator in list)
			{
				mediator.OnRemove();
				UnityEngine.Object.Destroy(mediator);
			}
		}
	}
}
