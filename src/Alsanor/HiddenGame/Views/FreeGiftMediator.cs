/*
 * Shows a free cash gift and grants it on demand. SetFreeGiftSceneSignal supplies the amount,
 * which is stored and written into the amount text and the localized description. The view's
 * button then grants a single Cash reward of that amount and closes the main view. If the button
 * is pressed before any amount arrives, _amount is still 0 and the reward granted is 0.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Localization;


namespace Alsanor.HiddenGame.Views
{
    public class FreeGiftMediator : strange.extensions.mediation.impl.Mediator
    {

        [Inject]
        public FreeGiftView View { get; set; }

        [Inject]
        public SetFreeGiftSceneSignal SetFreeGiftSignal { get; set; }

        [Inject]
        public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

        [Inject]
        public GrantRewardsSignal GrantRewardsSignal { get; set; }

        [Inject]
        public TutorialStepPerformedSignal TutorialStepPerformedSignal { get; set; }

        private int _amount;

        public override void OnRegister()
        {
            SetFreeGiftSignal.AddListener(SetFreeGift);
            View.ButtonClickedSignal.AddListener(ButtonClicked);
        }

		public override void OnRemove()
		{
            SetFreeGiftSignal.RemoveListener(SetFreeGift);
            View.ButtonClickedSignal.RemoveListener(ButtonClicked);
        }

        private void SetFreeGift( int amount )
        {
            _amount = amount;
            View.TextAmount.text = amount.ToString();
            View.TextDescription.text = Localization.GetFormattedText( "freegiftscene.textdescription", amount.ToString() );
        }

        private void ButtonClicked()
        {
            // The reward list always holds exactly one entry, cash equal to the last amount
            // received.
            GrantRewardsSignal.Dispatch( new List<Reward>() { new Reward( PlayerItem.Cash, _amount ) }, false );
            CloseCurrentMainViewSignal.Dispatch();
        }
    }
}
