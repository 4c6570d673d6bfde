// Stand-in for StrangeIoC's MVCSContext: a cross-context with a signal command binder and a mediation binder.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// The context the game's contexts derive from: injection binder (see <see cref="CrossContext"/>),
	/// a signal command binder and a mediation binder, all working with this context's injection
	/// binder. Start-up order: see <see cref="Context"/>. On removal the command bindings stop
	/// listening on their signals (shared signals included) before the bindings are dropped.
	/// </summary>
	public class MVCSContext : CrossContext
	{
		public MVCSContext() : base()
		{
		}

		public MVCSContext(MonoBehaviour view) : base(view)
		{
		}

		public MVCSContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
		{
		}

		public ICommandBinder commandBinder { get; set; }

		public IMediationBinder mediationBinder { get; set; }

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			commandBinder = new SignalCommandBinder { injectionBinder = injectionBinder };
			mediationBinder = new MediationBinder { injectionBinder = injectionBinder };
		}

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			var view = contextView as GameObject;
			var commands = commandBinder as SignalCommandBinder;
			if (commands != null)
			{
				commands.contextView = view;
			}
			var mediation = mediationBinder as MediationBinder;
			if (mediation != null)
			{
				mediation.contextView = view;
			}
		}

		/// <summary>Injects the view and adds its bound mediators.</summary>
		public override void AddView(object view)
		{
			mediationBinder.Trigger(MediationEvent.AWAKE, (IView)view);
		}

		/// <summary>Gives the view's mediators OnRemove.</summary>
		public override void RemoveView(object view)
		{
			mediationBinder.Trigger(MediationEvent.DESTROYED, (IView)view);
		}

		public override void OnRemove()
		{
			var commands = commandBinder as SignalCommandBinder;
			if (commands != null)
			{
				commands.UnbindAll();
			}
			base.OnRemove();
		}
	}
}
