/*
 * Shows the player item popup by loading the PlayerItemPopupScene additively through the
 * LoadAndRetainUntilContextStartedCommand base. When that base reports the scene's context, the
 * command forwards the injected item, message type, amount and skippable flag to the popup view.
 */
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.PlayerItemPopup;

namespace Alsanor.HiddenGame.Controller.PlayerItemPopup
{
    public class ShowPlayerItemPopupCommand : LoadAndRetainUntilContextStartedCommand
    {
        [Inject]
        public PlayerItem PlayerItem
        {
            get;
            set;
        }

        [Inject]
        public PopupMessageType MessageType
        {
            get;
            set;
        }

        [Inject]
        public int Amount
        {
            get;
            set;
        }

        [Inject]
        public bool Skippable
        {
            get;
            set;
        }

        [Inject]
        public SetupPlayerItemPopupViewSignal SetupPlayerItemPopupViewSignal { get; set; }

        protected override MainView MainView
        {
            get { return MainView.PlayerItemPopupScene; }
        }

        protected override bool LoadAdditively
        {
            get { return true; }
        }

        /// <summary>
        /// Order: first the view gets its setup values, then the base handling runs, then Release
        /// ends this command's retained lifetime.
        /// </summary>
        protected override void HandleContextAction(HiddenBaseContext context)
        {
            SetupPlayerItemPopupViewSignal.Dispatch(PlayerItem, MessageType, Amount, Skippable);
            base.HandleContextAction(context);
            Release();
        }
    }
}
