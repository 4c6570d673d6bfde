/*
 * Connects the tutorial signals to the view's component. A shown step runs the component's setup
 * and pushes an empty back-button handler. A performed step runs its reset and pops that handler.
 * The component's own performed signal is forwarded to the shared TutorialStepPerformedSignal.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Tutorial;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public class TutorialMediator : Mediator
	{
		[Inject]
		public TutorialView View {
			get;
			set;
		}

		[Inject]
		public ShowTutorialStepSignal ShowTutorialStepSignal {
			get;
			set;
		}

		[Inject]
		public TutorialStepPerformedSignal TutorialStepPerformedSignal {
			get;
			set;
		}

		public override void OnRegister ()
		{
			ShowTutorialStepSignal.AddListener (SetupTutorialUI);
			TutorialStepPerformedSignal.AddListener (ResetTutorialUI);
			View.TutorialComponent.TutorialPerformedSignal.AddListener (TutorialStepPerformedSignal.Dispatch);
		}

		public override void OnRemove ()
		{
			ShowTutorialStepSignal.RemoveListener (SetupTutorialUI);
			TutorialStepPerformedSignal.RemoveListener (ResetTutorialUI);
			View.TutorialComponent.TutorialPerformedSignal.RemoveListener (TutorialStepPerformedSignal.Dispatch);
			// Also pops the empty handler, covering removal while a step is still shown.
			BackButtonView.PopBackButtonHandler (BlockAndroidBackButton);
		}

		private void BlockAndroidBackButton ()
		{
			//Do nothing here
		}

		private void SetupTutorialUI(TutorialStep tutorialType)
		{
			View.TutorialComponent.SetupTutorialUI (tutorialType);
			BackButtonView.PushBackButtonHandler (BlockAndroidBackButton);
		}

		private void ResetTutorialUI ()
		{
			View.TutorialComponent.ResetTutorialUI ();
			BackButtonView.PopBackButtonHandler (BlockAndroidBackButton);
		}
	}
}
