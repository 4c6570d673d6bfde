// Stand-in for StrangeIoC's signal command binder: runs commands (singly or in sequence) when a bound signal is dispatched.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using strange.framework.api;
using UnityEngine;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// A context's command binder. Keys are signals: a signal type is resolved through the
	/// context's injection binder (bound there as a singleton first if nothing binds it yet, so a
	/// cross-context signal of the root is the shared instance), and the binder listens on that
	/// instance. On dispatch, each bound command type gets a new instance, injected with the
	/// payload (matched to <c>[Inject]</c> properties by the signal's type arguments) and then from
	/// this context's injection binder.
	/// </summary>
	public class SignalCommandBinder : ICommandBinder
	{
		private readonly Dictionary<BaseSignal, CommandBinding> bindings = new Dictionary<BaseSignal, CommandBinding>();
		private readonly HashSet<BaseSignal> hooked = new HashSet<BaseSignal>();

		/// <summary>The injection binder of the owning context.</summary>
		public IInjectionBinder injectionBinder { get; set; }

		/// <summary>The GameObject of the owning context's view, handed to every command.</summary>
		public GameObject contextView { get; set; }

		public ICommandBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public ICommandBinding Bind(object key)
		{
			BaseSignal signal = ResolveSignal(key, true);
			var binding = new CommandBinding(signal);
			bindings[signal] = binding;
			if (hooked.Add(signal))
			{
				((IBaseSignal)signal).AddListener(OnDispatch);
			}
			return binding;
		}

		public ICommandBinding GetBinding<T>()
		{
			return GetBinding(typeof(T));
		}

		public ICommandBinding GetBinding(object key)
		{
			BaseSignal signal = ResolveSignal(key, false);
			CommandBinding binding = null;
			if (signal != null)
			{
				bindings.TryGetValue(signal, out binding);
			}
			return binding;
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T));
		}

		/// <summary>Removes the binding of a signal (given by type, instance or the binding itself). Safe during a dispatch.</summary>
		public void Unbind(object keyOrBinding)
		{
			BaseSignal signal = ResolveSignal(keyOrBinding, false);
			if (signal == null)
			{
				return;
			}
			var binding = keyOrBinding as CommandBinding;
			CommandBinding current;
			if (bindings.TryGetValue(signal, out current) && (binding == null || binding == current))
			{
				bindings.Remove(signal);
			}
		}

		/// <summary>Removes every binding and stops listening on every signal (the context is going away).</summary>
		public void UnbindAll()
		{
			foreach (BaseSignal signal in hooked)
			{
				((IBaseSignal)signal).RemoveListener(OnDispatch);
			}
			hooked.Clear();
			bindings.Clear();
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

		private BaseSignal ResolveSignal(object key, bool bindIfMissing)
		{
			if (key == null)
			{
				return null;
			}
			var binding = key as IBinding;
			if (binding != null)
			{
				return binding.key as BaseSignal;
			}
			var signal = key as BaseSignal;
			if (signal != null)
			{
				return signal;
			}
			var type = key as Type;
			if (type == null || !typeof(BaseSignal).IsAssignableFrom(type))
			{
				throw new ArgumentException("A command binder key must be a signal type or instance, not " + key + ".");
			}
			if (injectionBinder.GetBinding(type) == null)
			{
				if (!bindIfMissing)
				{
					return null;
				}
				injectionBinder.Bind(type).ToSingleton();
			}
			return (BaseSignal)injectionBinder.GetInstance(type);
		}

		private void OnDispatch(IBaseSignal signal, object[] args)
		{
			CommandBinding binding;
			if (!bindings.TryGetValue((BaseSignal)signal, out binding))
			{
				return;
			}
			if (binding.isOneOff)
			{
				bindings.Remove((BaseSignal)signal);
			}
			var commandTypes = (object[])binding.value;
			List<Type> types = signal.GetTypes();
			if (binding.isSequence)
			{
				RunFrom(commandTypes, 0, types, args);
			}
			else
			{
				foreach (object commandType in commandTypes)
				{
					CreateCommand((Type)commandType, types, args).Run();
				}
			}
		}

		/// <summary>Runs the sequence from <paramref name="index"/>; each completion starts the next step, a failure ends it.</summary>
		private void RunFrom(object[] commandTypes, int index, List<Type> types, object[] args)
		{
			if (index >= commandTypes.Length)
			{
				return;
			}
			Command command = CreateCommand((Type)commandTypes[index], types, args);
			command.onFinished = failed =>
			{
				if (!failed)
				{
					RunFrom(commandTypes, index + 1, types, args);
				}
			};
			command.Run();
		}

		private Command CreateCommand(Type commandType, List<Type> types, object[] args)
		{
			UnityEngine.Debug.Log("Command: " + commandType.Name);
			var command = (Command)Activator.CreateInstance(commandType, true);
			command.injectionBinder = injectionBinder;
			command.commandBinder = this;
			command.contextView = contextView;
			command.data = args.Length == 0 ? null : args;
			InjectionOverride payload = (Type wanted, out object value) =>
			{
				int index = types.IndexOf(wanted);
				if (index < 0)
				{
					index = types.FindIndex(t => wanted.IsAssignableFrom(t));
				}
				value = index >= 0 && index < args.Length ? args[index] : null;
				return index >= 0 && index < args.Length;
			};
			var binder = injectionBinder as InjectionBinder;
			if (binder != null)
			{
				binder.InjectInto(command, payload);
			}
			else
			{
				injectionBinder.InjectInto(command);
			}
			return command;
		}
	}
}
