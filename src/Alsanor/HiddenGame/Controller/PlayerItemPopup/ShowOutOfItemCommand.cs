/*
 * Shows the "out of" popup for the injected item, with an amount of 0 and not skippable. It then
 * opens the item shop on the product category that matches that item.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.PlayerItemPopup;

namespace Alsanor.HiddenGame.Controller.PlayerItemPopup
{
    public class ShowOutOfItemCommand : Command
    {
        [Inject]
        public PlayerItem PlayerItem { get; set; }

        [Inject]
        public ShowItemShopSignal ShowItemShopSignal { get; set; }

        [Inject]
        public ShowPlayerItemPopupSignal ShowPlayerItemPopupSignal { get; set; }

        public override void Execute()
        {
            // The popup signal is dispatched before the shop signal, so its listeners run first.
            ShowPlayerItemPopupSignal.Dispatch(PlayerItem, PopupMessageType.OutOf, 0, false);

            // Energy is the fallback for any PlayerItem value that no case below handles.
            var category = ItemShopProductCategory.Energy;

            switch (PlayerItem)
            {
                case PlayerItem.Energy:
                    category = ItemShopProductCategory.Energy;
                    break;
                // Both HintToken and SuperHintToken open the Hint category.
                case PlayerItem.HintToken:
                    category = ItemShopProductCategory.Hint;
                    break;
                case PlayerItem.SuperHintToken:
                    category = ItemShopProductCategory.Hint;
                    break;
                case PlayerItem.Cash:
                    category = ItemShopProductCategory.Cash;
                    break;
            }

            ShowItemShopSignal.Dispatch(category, true);
        }
    }
}
