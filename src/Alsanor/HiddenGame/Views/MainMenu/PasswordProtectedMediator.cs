/*
 * Clears the view's field on registration and listens for submitted text. When the build is not a
 * production build and the text equals a fixed code, it dispatches ToggleDebugMenuSignal with
 * true.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class PasswordProtectedMediator : Mediator
	{
		[Inject]
		public PasswordProtectedView View { get; set; }

		[Inject]
		public IEpisodeManager EpisodeManager { get; set; }

		[Inject]
		public ToggleDebugMenuSignal ToggleDebugMenuSignal { get; set; }

		public override void OnRegister()
		{
			View.InputFieldText = string.Empty;
			View.InputFieldUpdatedSignal.AddListener( EnteredPasswordsUpdated );
		}

		public override void OnRemove()
		{
			View.InputFieldUpdatedSignal.RemoveListener( EnteredPasswordsUpdated );
		}

		private void EnteredPasswordsUpdated( string enteredKey )
		{
			if( !Constants.SbsConstants.PRODUCTION_BUILD && enteredKey == "25423" )
			{
				UnlockDebugMenu();
			}

			// The field is cleared after every submission, matched or not.
			View.InputFieldText = string.Empty;
		}

		private void UnlockDebugMenu()
		{
			ToggleDebugMenuSignal.Dispatch( true );
		}
	}
}
