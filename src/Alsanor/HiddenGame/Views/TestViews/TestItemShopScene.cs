/*
 * Opens the item shop on the tab chosen in the inspector once the scene's own context has started;
 * no other setup is done.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Views.TestViews
{
	public class TestItemShopScene : BaseTestScene
	{
		public ItemShopProductCategory OpenedTab = ItemShopProductCategory.Energy;

		public override void SetupScene()
		{}

		public override void StartScene()
		{
			InjectionBinderOfFirstContext.GetInstance<SetupItemShopSignal>().Dispatch(OpenedTab, false);
		}
	}
}
