/*
 * Forwards each URL sent on ShowSupportViewSignal to its HiddenWebView, listening from OnRegister
 * until OnRemove.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class HiddenWebMediator : Mediator
	{
		[Inject]
		public ShowSupportViewSignal ShowSupportViewSignal{ get; set;}
		[Inject]
		public HiddenWebView View { get ; set; }

		public override void OnRegister()
		{
			ShowSupportViewSignal.AddListener(HandleShowSupportView);
		}

		public override void OnRemove()
		{
			ShowSupportViewSignal.RemoveListener(HandleShowSupportView);
		}

		private void HandleShowSupportView(string url)
		{
			// The view loads the page and shows itself when loading is done.
			View.LoadPageAndShowWhenDone(url);
		}
	}
}
