/*
 * Drives a three-panel rating prompt in which a first question panel opens either the rating panel
 * or a feedback web page. Every way out ends by dispatching one RateApp answer for the mediator to
 * handle: a rating button, dismissing the web page or the back button.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Views.MainMenu;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.RatingFilter
{
	public class RatingFilterView : View
	{
		[SerializeField]
		GameObject loveView;
		[SerializeField]
		private Button loveYes;
		[SerializeField]
		private Button loveNo;

		[SerializeField]
		GameObject ratingView;
		[SerializeField]
		private Button rateYes;
		[SerializeField]
		private Button rateNo;
		[SerializeField]
		private Button rateLater;

		[SerializeField]
		GameObject feedbackView;
		[SerializeField]
		private HiddenWebView webView;

		/// <summary>
		/// Set by Init and loaded into the web view when the feedback panel opens, so Init must run
		/// before that.
		/// </summary>
		private string _url;

		public Signal<RateApp> RateAppSignal = new Signal<RateApp>();

		protected override void Awake()
		{
			base.Awake();

			loveYes.onClick.AddListener(HideLoveAndShowRatingView);
			loveNo.onClick.AddListener(HideLoveAndShowFeedbackView);

			rateYes.onClick.AddListener(() => RateAppSignal.Dispatch(RateApp.Yes));
			rateLater.onClick.AddListener(() => RateAppSignal.Dispatch(RateApp.Later));
			rateNo.onClick.AddListener(() => RateAppSignal.Dispatch(RateApp.No));

			// Closing the feedback page counts as a No answer.
			webView.DismissSignal.AddListener(() => RateAppSignal.Dispatch(RateApp.No));

			ratingView.SetActive(false);
			feedbackView.SetActive(false);
			loveView.SetActive(true);

			// The back button handler is pushed here and popped on destroy; pressing back also
			// pops it and answers Later.
			BackButtonView.PushBackButtonHandler(HandleBackButtonPressed);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
		}

		public void Init(string urlForContactForm)
		{
			_url = urlForContactForm;
		}

		void HideLoveAndShowRatingView()
		{
			loveView.SetActive(false);
			ratingView.SetActive(true);
		}

		void HideLoveAndShowFeedbackView()
		{
			loveView.SetActive(false);
			feedbackView.SetActive(true);
			webView.LoadPageAndShowWhenDone(_url);
		}

		void HandleBackButtonPressed()
		{
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
			RateAppSignal.Dispatch(RateApp.Later);
		}
	}
}
