/*
 * Connects loading and download-progress signals to LoadingMenuView. Any loading state other than
 * End fades the menu in and dispatches LoadingFadeinCompletedSignal when that is done. End fades
 * it out, dispatches LoadingFadeoutCompletedSignal and hides the spinner.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using Alsanor.HiddenGame.Android;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Views.Common
{
	public class LoadingMenuMediator : Mediator 
	{
		[Inject]
		public LoadingMenuView View { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public ShowDownloadProgressSignal ShowDownloadProgressSignal { get; set; }

		[Inject]
		public LoadingFadeinCompletedSignal LoadingFadeinCompletedSignal { get; set; }

		[Inject]
		public LoadingFadeoutCompletedSignal LoadingFadeoutCompletedSignal { get; set; }

		[Inject]
		public ShowReachabilityPopupSignal ShowReachabilityPopupSignal { get; set; }

		[Inject]
		public GameState GameState { get; set; }

		[Inject]
		public UIFlowModel UIFlowModel { get; set; }

		public override void OnRegister()
		{
			ShowLoadingMenuSignal.AddListener(ShowLoadingMenu);
			ShowDownloadProgressSignal.AddListener(HandleShowDownloadProgressSignal);
		}

		/// <summary>
		/// Removes the same listeners OnRegister added, so signals do not call into a removed
		/// mediator.
		/// </summary>
		public override void OnRemove()
		{
			ShowLoadingMenuSignal.RemoveListener(ShowLoadingMenu);
			ShowDownloadProgressSignal.RemoveListener(HandleShowDownloadProgressSignal);
		}

		private void ShowLoadingMenu(LoadingState loadingState)
		{
			if (loadingState != LoadingState.End)
			{
				// clear label at start Transition
				View.Label.text = string.Empty;
				View.ShowLoading(loadingState, () => LoadingFadeinCompletedSignal.Dispatch());
			}
			else
			{
				View.HideLoading(() =>
				{
					LoadingFadeoutCompletedSignal.Dispatch();
					ProgressSpinner.HideSpinner();
				});
				
				// This hides the spinner after 0.2 seconds without waiting for the fade-out
				// callback. It runs on the mediator's GameObject and stops if that object is
				// deactivated.
				StartCoroutine(DelayedHideProgressSpinner());
			}
		}

		private IEnumerator DelayedHideProgressSpinner()
		{
			yield return new WaitForSeconds(0.2f);
			ProgressSpinner.HideSpinner();
		}

		private void HandleShowDownloadProgressSignal(bool state, int filesLeft)
		{
			View.ShowDownloadProgress(state, filesLeft);
		}
	}
}
