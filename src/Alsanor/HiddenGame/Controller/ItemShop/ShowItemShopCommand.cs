/*
 * Loads the item shop scene additively through the base load-and-retain flow. Once its context is
 * handled, it dispatches SetupItemShopSignal with the injected product category and tease flag.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Setup;

namespace Alsanor.HiddenGame.Controller.ItemShop
{
    public class ShowItemShopCommand : LoadAndRetainUntilContextStartedCommand
    {
        [Inject]
        public ItemShopProductCategory ProductCategory { get; set; }

        [Inject]
        public bool TeaseShop { get; set; }

        [Inject]
        public SetupItemShopSignal SetupItemShopSignal { get; set; }

        protected override MainView MainView
        {
            get { return MainView.ItemShopScene; }
        }

        protected override bool LoadAdditively
        {
            get { return true; }
        }

        protected override void HandleContextAction(HiddenBaseContext context)
        {
            // The base handling runs before the setup dispatch, so setup listeners act after
            // whatever the base does with the context.
            base.HandleContextAction(context);

            SetupItemShopSignal.Dispatch(ProductCategory, TeaseShop);
        }
    }
}
