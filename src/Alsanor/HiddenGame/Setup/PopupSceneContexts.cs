/*
 * Gives the shop, player item and rating filter popups one shared setup. The generic base binds
 * only TView to TMediator, leaves every other bootstrap empty and turns both fades off. Each
 * concrete class chooses its view and mediator through the type arguments and names its MainView.
 * Adding a popup needs a subclass with its pair and a MainView value, plus the constructors it
 * wants to expose.
 */
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Views.ItemShop;
using Alsanor.HiddenGame.Views.PlayerItemPopup;
using Alsanor.HiddenGame.Views.RatingFilter;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	/// <summary>
	/// Base of the popup scenes loaded on top of another scene: one view and its mediator, no
	/// fades, nothing else bound.
	/// </summary>
	public abstract class PopupSceneContext<TView, TMediator> : HiddenBaseContext
		where TView : View where TMediator : Mediator
	{
		public PopupSceneContext() {}
		/// <summary>
		/// Subclasses forward their own constructors here, so each form they offer must exist on
		/// this base.
		/// </summary>
		public PopupSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		/// <summary>
		/// Both fades are false here, while the main menu and puzzle contexts in this namespace
		/// return true for both.
		/// </summary>
		public override bool FadeInOnStart { get { return false; } }
		public override bool FadeOutOnExit { get { return false; } }

		protected override void BootstrapCommands()
		{
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			// The View and Mediator constraints on the type parameters let the binder accept TView
			// and TMediator.
			mediationBinder.Bind<TView>().To<TMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
		}
	}

	/// <summary>
	/// Shop popup: ItemShopView gets an ItemShopMediator, and the scene reports as ItemShopScene.
	/// </summary>
	public class ItemShopSceneContext : PopupSceneContext<ItemShopView, ItemShopMediator>
	{
		public ItemShopSceneContext() {}
		public ItemShopSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.ItemShopScene; } }
	}

	public class PlayerItemPopupSceneContext : PopupSceneContext<PlayerItemPopupView, PlayerItemPopupMediator>
	{
		public PlayerItemPopupSceneContext() {}
		public PlayerItemPopupSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.PlayerItemPopupScene; } }
	}

	/// <summary>
	/// Rating filter popup, built the same way as the shop and player item popups above.
	/// </summary>
	public class RatingFilterSceneContext : PopupSceneContext<RatingFilterView, RatingFilterMediator>
	{
		public RatingFilterSceneContext() {}
		public RatingFilterSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.RatingFilterScene; } }
	}
}
