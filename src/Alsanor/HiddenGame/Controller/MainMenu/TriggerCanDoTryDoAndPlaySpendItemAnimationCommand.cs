/*
 * Runs the can-do/try-do check and then plays a spend animation for what the current action costs.
 * The command is retained until that animation reports completion.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using strange.extensions.command.impl;
using System;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
	public class TriggerCanDoTryDoAndPlaySpendItemAnimationCommand : Command
	{
		#region Dependencies

		[Inject]
		public ShowSpendItemMenuSignal ShowSpendItemMenuSignal { get; set; }

		[Inject]
		public SpendItemAnimationCompletedSignal SpendItemAnimationCompletedSignal { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public CanDoTryDoSignal CanDoTryDoSignal { get; set; }
		#endregion

		#region implemented abstract members of Command

		public override void Execute ()
		{
			CanDoTryDoSignal.Dispatch ();
			if (Player.CurrentTask != null) {
				// A clue-search task that does not start immediately costs the current scene's
				// energy. Other tasks animate badges only when their badge cost is positive. With
				// no task, a current scene costs energy, and with neither, the command completes
				// at once.
				if (Player.CurrentTask is FindClueInSceneTask && !Player.CurrentTask.StartImmediately) {
					ShowSpendItemAnimation(PlayerItem.Energy, Player.CurrentScene.EnergyCost);
				} else if (Player.CurrentTask.BadgesCost > 0) {
					ShowSpendItemAnimation(PlayerItem.Badge, Player.CurrentTask.BadgesCost);
				}
			} else if (Player.CurrentScene != null) {
				ShowSpendItemAnimation(PlayerItem.Energy, Player.CurrentScene.EnergyCost);
			}
		}

		void ShowSpendItemAnimation(PlayerItem playerItem, int amount){
			Retain();
			// The listener is attached before the dispatch, so a completion fired synchronously by
			// the menu is still caught.
			SpendItemAnimationCompletedSignal.AddListener(HandleShowNextMainMenuAnimation);
			ShowSpendItemMenuSignal.Dispatch(playerItem, amount);
		}

		void HandleShowNextMainMenuAnimation ()
		{
			// The listener removes itself so a later completion cannot release this command twice.
			SpendItemAnimationCompletedSignal.RemoveListener(HandleShowNextMainMenuAnimation);
			Release();
		}
		#endregion



	}
}
