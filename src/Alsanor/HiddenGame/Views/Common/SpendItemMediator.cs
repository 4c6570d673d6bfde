/*
 * Forwards ShowSpendItemMenuSignal with its item and amount to SpendItemView. It passes the view's
 * animation-complete signal on as SpendItemAnimationCompletedSignal.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;

namespace Alsanor.HiddenGame.Views.Common
{
	public class SpendItemMediator : Mediator
	{
		[Inject]
		public SpendItemView SpendCurrencyView { get; set; }

		[Inject]
		public ShowSpendItemMenuSignal ShowSpendItemMenuSignal { get; set; } 
		
		[Inject]
		public SpendItemAnimationCompletedSignal SpendItemAnimationCompletedSignal { get; set; }

		public override void OnRegister()
		{
			ShowSpendItemMenuSignal.AddListener(ShowMenu);
			SpendCurrencyView.AnimationCompletedSignal.AddListener(AnimationCompleted);
		}

		/// <summary>
		/// Mirrors OnRegister, so neither the context signal nor the view signal calls this
		/// mediator after removal.
		/// </summary>
		public override void OnRemove()
		{
			ShowSpendItemMenuSignal.RemoveListener(ShowMenu);
			SpendCurrencyView.AnimationCompletedSignal.RemoveListener(AnimationCompleted);
		}

		private void ShowMenu(Model.Player.Progress.PlayerItem playerItem, int amount)
		{
			SpendCurrencyView.Show(playerItem, amount);
		}
		
		private void AnimationCompleted()
		{
			SpendItemAnimationCompletedSignal.Dispatch();
		}
	}
}
