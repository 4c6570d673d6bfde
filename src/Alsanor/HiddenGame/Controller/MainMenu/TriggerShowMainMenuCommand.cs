/*
 * Shows the main menu, reusing it when it is already on the main view stack. In that case the
 * command is retained and fades the loading screen to black. On LoadingFadeinCompletedSignal it
 * shows the main menu and ends the loading screen, then releases on LoadingFadeoutCompletedSignal.
 * Otherwise the base command loads the main menu scene.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
	public class TriggerShowMainMenuCommand : LoadMainMenuSceneCommand
	{
		[Inject]
		public ShowMainMenuSignal ShowMainMenuSignal { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public LoadingFadeoutCompletedSignal LoadingFadeoutCompletedSignal { get; set; }

		[Inject]
		public LoadingFadeinCompletedSignal LoadingFadeinCompletedSignal { get; set; }

		[Inject]
		public UIFlowModel UIFlowModel { get; set; }

        public override void Execute()
        {
            if (UIFlowModel.GetMainViewVOFromMainViewStack(MainView.MainMenuScene) != null)
            {                
                Retain();

                LoadingFadeinCompletedSignal.AddListener (FadedOut);
                
                ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToBlack);
            }
            else
            {                               
                base.Execute();
            }
        }

		private void FadedOut ()
		{
			// Each handler removes itself before the next one is added, so each fade signal is
			// handled once per run.
			LoadingFadeinCompletedSignal.RemoveListener (FadedOut);
			LoadingFadeoutCompletedSignal.AddListener (FadedIn);
			
			ShowMainMenuSignal.Dispatch(true);			
			ShowLoadingMenuSignal.Dispatch(LoadingState.End);

		}

		private void FadedIn ()
		{
			LoadingFadeoutCompletedSignal.RemoveListener (FadedIn);
			Release ();
		}

   
    }
}
