/*
 * Handles a main view's context exiting. It optionally shows the loading screen first, then
 * removes the view from the flow model, destroys its root object, restores input on the view now
 * on top and announces the exit.
 */
using UnityEngine;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class TriggerContextExitedCommand : Command
	{
		public TriggerContextExitedCommand ()
		{
		}

		[Inject]
		public ContextExitedSignal ContextExitedSignal { get; set; }

		[Inject]
		public UIFlowModel UIFlowModel { get; set; }

        [Inject]
        public SetUIEventStateSignal SetUIEventStateSignal { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public LoadingFadeinCompletedSignal LoadingFadeinCompletedSignal { get; set; }

		[Inject(ContextKeys.CONTEXT)]
		public IContext Context { get; set; }

		private HiddenBaseContext HiddenBaseContext
		{
			get
			{
				return (HiddenBaseContext)Context;
			}
		}

		public override void Execute ()
		{
			// Fading happens only when the next view is pending. The command is retained until the
			// loading fade-in completes, and ContextExited then runs from the listener.
			if(HiddenBaseContext.FadeOutOnExit && UIFlowModel.MainViewToLoad.HasValue)
			{
			    Retain();
				LoadingFadeinCompletedSignal.AddListener(ContextExited);
				ShowLoadingMenuSignal.Dispatch(UIFlowModel.LoadingState);
			}
			else
			{
				ContextExited();
			}
		}
			
		private void ContextExited()
		{
		    LoadingFadeinCompletedSignal.RemoveListener(ContextExited);
			UIFlowModel.RemoveMainViewVOFromStack(HiddenBaseContext.MainView);
			HiddenBaseContext.ContextViewGO.SetActive(false);
			GameObject.Destroy(HiddenBaseContext.ContextViewGO);
			// Input is turned back on only when a real view remains underneath, such as after an
			// additive view closes.
			if (!UIFlowModel.MainViewStack.IsNullOrEmptyList() && UIFlowModel.CurrentMainView.View != MainView.None)
			{
				SetUIEventStateSignal.Dispatch(UIFlowModel.CurrentMainView.ContextViewGO, true);
			}
			ContextExitedSignal.Dispatch(HiddenBaseContext);
			Release();
		}
	}
}
