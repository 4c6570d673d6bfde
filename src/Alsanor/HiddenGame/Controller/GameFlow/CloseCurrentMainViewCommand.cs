/*
 * Closes a main view by dispatching the ExitSignal fetched from that view's own context injection
 * binder rather than the injected one. Nothing happens on an empty stack or a null view.
 */
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Util;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class CloseCurrentMainViewCommand : Command
	{
		public CloseCurrentMainViewCommand ()
		{
		}

		[Inject]
		public UIFlowModel UIFlowModel{ get; set; }

		[Inject]
		public ExitSignal ExitSignal { get; set; }

		protected virtual MainViewVO MainViewVO
		{
			get
			{
				return this.UIFlowModel.CurrentMainView;
			}
		}

		public override void Execute ()
		{
			if (!this.UIFlowModel.MainViewStack.IsNullOrEmptyList())
			{
				if (this.MainViewVO != null)
				{
					var exitSignal = MainViewVO.Context.injectionBinder.GetInstance<ExitSignal>();
					exitSignal.Dispatch();
				}
			}
		}
	}
}
