/*
 * Links the bottom bar to app signals: its shop button opens the item shop on the Hint category,
 * and MoveBottomBarSignal slides the buttons out or back in.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class BottomBarMediator : Mediator
	{
		[Inject]
		public BottomBarView View { get; set; }

		[Inject]
		public MoveBottomBarSignal MoveBottomBarSignal { get; set; }

		[Inject]
		public ShowItemShopSignal ShowItemShopSignal { get; set; }

		private bool _shownStatus = true;

		public override void OnRegister()
		{
			MoveBottomBarSignal.AddListener(ToggleButtons);
			View.ShopButtonPressedSignal.AddListener(ShowShop);
		}

		public override void OnRemove()
		{
			MoveBottomBarSignal.RemoveListener(ToggleButtons);
		}

		private void ToggleButtons(bool moveOut)
		{
			// Plays only on a change of state: moving out runs the clip forward from its start,
			// and moving in runs it backward from its end.
			if (_shownStatus != !moveOut)
			{
				animation["BottomButtonMoveOut"].speed = moveOut ? 1 : -1;
				animation["BottomButtonMoveOut"].normalizedTime = moveOut ? 0 : 1;
				View.animation.Play("BottomButtonMoveOut");
			}

			_shownStatus = !moveOut;
		}

		private void ShowShop()
		{
			ShowItemShopSignal.Dispatch(ItemShopProductCategory.Hint, false);
		}
	}
}
