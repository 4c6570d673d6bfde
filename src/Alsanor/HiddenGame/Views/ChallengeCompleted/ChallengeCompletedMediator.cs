/*
 * Ties the challenge-completed screen's button to closing the current main view. OnRegister adds
 * CloseCurrentMainViewSignal.Dispatch as the listener, and OnRemove takes the same method off
 * again.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;

namespace Alsanor.HiddenGame.Views.ChallengeCompleted
{
	/// <summary>
	/// Closes the challenge-completed screen when its button is pressed.
	/// </summary>
	public class ChallengeCompletedMediator : Mediator
	{
		[Inject]
		public ChallengeCompletedView View { get; set; }

		[Inject]
		public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

		public override void OnRegister()
		{
			View.ButtonClickedSignal.AddListener(CloseCurrentMainViewSignal.Dispatch);
		}

		public override void OnRemove()
		{
			View.ButtonClickedSignal.RemoveListener(CloseCurrentMainViewSignal.Dispatch);
		}
	}
}
