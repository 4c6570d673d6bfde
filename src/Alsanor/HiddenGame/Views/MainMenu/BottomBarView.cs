/*
 * Bottom bar whose shop button raises ShopButtonPressedSignal for its mediator; ShowButtons shows
 * or hides the whole bar by toggling its game object.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class BottomBarView : BaseView
	{
		public Signal ShopButtonPressedSignal = new Signal();

		[UnityEngine.SerializeField]
		private Button _shopButton;

		[UnityEngine.SerializeField]
		private Button _collectionsButton;

		public void ShowButtons(bool status)
		{
			gameObject.SetActive(status);
		}

		protected override void Start()
		{
			_shopButton.onClick.AddListener(() => ShopButtonPressedSignal.Dispatch());
		}
	}
}
