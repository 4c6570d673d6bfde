/*
 * Connects the rating prompt to the player model. On registration it tracks that the prompt was
 * shown and gives the view a contact-form URL built from the game settings plus a feedback
 * parameter. It then turns the view's chosen answer into stored player state and a closed view.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Views.RatingFilter
{
	public class RatingFilterMediator : Mediator
	{
		[Inject]
		public RatingFilterView View { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }

		public override void OnRegister()
		{
			View.RateAppSignal.AddListener(HandleRateApp);
			TrackingService.TrackEvent("ratingfilter", "show");
			View.Init(InitSupportViewCommand.BuildUrl(GameSettings) + "&extra=feedback");
		}

		void HandleRateApp(RateApp rateApp)
		{
			Player.RateApp = rateApp;
			Player.AskedForRatingInSession = true;

			// Only a Yes is tracked and opens the update URL; No and Later just store the answer
			// and close.
			if (rateApp == RateApp.Yes)
			{
				TrackingService.TrackEvent("ratingfilter", rateApp.ToString());
				UnityEngine.Application.OpenURL(SbsConstants.UPDATE_URL);
			}
			CloseCurrentMainViewSignal.Dispatch();
		}
	}
}
