/*
 * Marks the current main view as started and announces it, skipping a view that is already marked
 * started. When the context asks for a fade-in, the command is retained and the loading screen is
 * told to end. The start is announced only after the loading screen's fade-out completes.
 */
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class TriggerContextStartedCommand : Command
	{
		public TriggerContextStartedCommand ()
		{
		}

		[Inject]
		public UIFlowModel UIFlowModel { get; set; }

		[Inject]
		public ContextStartedSignal ContextStartedSignal { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public LoadingFadeoutCompletedSignal LoadingFadeoutCompletedSignal{ get; set; }
        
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
			if(!UIFlowModel.CurrentMainView.Started)
			{
				// Clearing the pending view means a later exit of this context will not fade
				// toward a load that has already happened.
				UIFlowModel.MainViewToLoad = default(MainView?);
				if(HiddenBaseContext.FadeInOnStart)
				{
				    Retain();
					LoadingFadeoutCompletedSignal.AddListener(LoadingFadeoutCompleted);
                    ShowLoadingMenuSignal.Dispatch(LoadingState.End);
				}
				else
				{
					ContextStarted();
				}
			}
		}

		private void ContextStarted()
		{
            UIFlowModel.CurrentMainView.Started = true;
            ContextStartedSignal.Dispatch(Context as HiddenBaseContext);
		    Release();
        }

		private void LoadingFadeoutCompleted()
		{
            LoadingFadeoutCompletedSignal.RemoveListener(LoadingFadeoutCompleted);
			ContextStarted();
		}
	}
}
