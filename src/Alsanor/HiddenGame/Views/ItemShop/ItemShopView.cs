/*
 * Drives a shop panel that slides in from below the screen and fills a horizontal scroll view with
 * pooled item views. Public calls such as OpenShop, LoadItems and UnloadCurrentItems start tweens
 * or coroutines. Update finishes each load or unload once the panel sits at its rest position and
 * no fly animation is still playing, using the _loadingItems and _unloadingItems flags and the
 * _animating list as shared state. Results go out as signals rather than return values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;
using Signal = strange.extensions.signal.impl.Signal;
using Object = UnityEngine.Object;

namespace Alsanor.HiddenGame.Views.ItemShop
{
	public class ItemShopView : BaseView
	{
		public GameObject panelLoadingAnimation;

		public Signal ShopAnimationCompletedSignal = new Signal();
		public Signal ContentUnloadedSignal = new Signal();
		public Signal ContentLoadedSignal = new Signal();
		public Signal<int> NewTabChosenSignal = new Signal<int>();
		public Signal<ShopEntry> ItemClickedSignal = new Signal<ShopEntry>();
		public Signal ReloadButtonPressedSignal = new Signal();

		public const string FLY_IN_ANIMATION = "FlyIn";
		public const string FLY_OUT_ANIMATION = "FlyOut";

		public ShopTabView[] Tabs;
		public Button CloseButton;
		public Button ReloadButton;
		public ScrollRect ItemContainer;
		public AnimationCurve AnimationCurve;
		public RectTransform ShopErrorMessage;
		public RectTransform TransactionFailedMessage;
		public Color[] TextColors;
		public Color[] BannerColors;


		public Sprite[] ProductImages;
		public Sprite[] ProductIcons;
		public float ItemAnimationInterval = 0.1f;
		public float TeaseShopPositionY = 10f;
		public float TeaseShopAnimationDuration = 0.5f;
		public float ShowShopAnimationDuration = 1f;

		/// <summary>
		/// Items placed in the scroll content for the current tab, in entry order; cleared and
		/// returned to the pool when an unload finishes.
		/// </summary>
		private List<ShopItemView> _currentContentItems = new List<ShopItemView>();
		private int _selectedTab;
		private bool _unloadingItems;
		private bool _loadingItems;
		/// <summary>
		/// Items whose fly-in or fly-out clip was started and has not yet been seen stopped; Update
		/// waits for this list to empty.
		/// </summary>
		private List<ShopItemView> _animating = new List<ShopItemView>();
		private Vector2 _anchoredPosition;
		private RectTransform _rectTransform;
		private Tweener _tween;


		public bool IsLoading
		{
			get
			{
				return _loadingItems;
			}
		}

		public bool IsUnloading
		{
			get
			{
				return _unloadingItems;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			gameObject.SetActive(false);

			ShowShopErrorMessage(false);

			TransactionFailedMessage.GetComponent<PointerListener>().onClick.AddListener((a) =>
																							{
																								ShowTransactionFailedMessage(false);
																							});

			ReloadButton.onClick.AddListener(ReloadButtonPressedSignal.Dispatch);
			_rectTransform = GetComponent<RectTransform>();
			_anchoredPosition = _rectTransform.anchoredPosition;
			// The rest position is stored before the move, then the panel is placed one panel
			// height below the origin: a height of 600 gives y = -600, which is also where
			// HideShop sends it.
			_rectTransform.anchoredPosition = new Vector2(0, -_rectTransform.rect.height);

			for (var i = 0; i < Tabs.Length; i++)
			{
				var tab = Tabs[i];
				// Copies the loop index so each tab's handler dispatches its own index instead of
				// the shared loop variable.
				int id = i;
				tab.TabClickedSignal.AddListener(() => HandleTabClicked(id));
			}
		}

		protected override void Update()
		{
			base.Update();

			// Loads and unloads only finish while the panel is exactly at its rest position, so
			// nothing completes during a slide.
			if (_rectTransform.anchoredPosition.y != _anchoredPosition.y)
				return;

			UpdateAnimationList();

			if (_animating.IsNullOrEmptyList())
			{
				if (_unloadingItems)
				{
					_unloadingItems = false;
					
					ClearContentList();

					ContentUnloadedSignal.Dispatch();
				}
				else if (_loadingItems)
				{
					_loadingItems = false;

					// Every item is activated here, including off-screen ones that never played
					// the fly-in; badges start and clicks are hooked only now, after all fly-ins
					// end.
					foreach (var item in _currentContentItems)
					{
						item.gameObject.SetActive(true);
						item.StartAnimations();
						item.OnClick += HandleItemClicked;
					}

					// Scrolling is turned back on only when the content does not already fit in
					// the visible area.
					if (!AllItemsCompleteVisible())
					{
						ItemContainer.enabled = true;
					}

					ContentLoadedSignal.Dispatch();
				}
			}
		}

		private void UpdateAnimationList()
		{
			for (int i = _animating.Count - 1; i >= 0; i--)
			{
				ShopItemView animatingItem = _animating[i];

				if (!animatingItem.animation.isPlaying)
				{
					_animating.Remove(animatingItem);
				}
			}
		}

		private void ClearContentList()
		{
			foreach (var i in _currentContentItems)
			{
				i.animation.Stop();
				i.Reset();
				// The pooled object is the item's parent, as fetched in CreateShopItem, so the
				// parent is released rather than the view itself.
				PoolManager.Release(i.transform.parent.gameObject);
			}

			_currentContentItems.Clear();
		}

		private bool ItemIsVisible(ShopItemView shopItem)
		{
			if (!shopItem)
				return false;

			// Visible span in content coordinates, offset by half the content width: width 1000, x
			// 0 and viewport 400 give 500 to 900, so an item centred at 600 and 200 wide spans 500
			// to 700 and counts as visible.
			float visibleAreaLeft = (-ItemContainer.content.anchoredPosition.x) + (ItemContainer.content.rect.width / 2);
			float visibleAreaRight = (-ItemContainer.content.anchoredPosition.x) + (ItemContainer.content.rect.width / 2) + ItemContainer.GetRectTransform().rect.width;

			float shopItemLeft = shopItem.ContainerRectTransform.anchoredPosition.x - (shopItem.ContainerRectTransform.rect.width / 2);
			float shopItemRight = shopItem.ContainerRectTransform.anchoredPosition.x + (shopItem.ContainerRectTransform.rect.width / 2);
			return shopItemRight > visibleAreaLeft && shopItemLeft < visibleAreaRight;
		}

		private bool AllItemsCompleteVisible()
		{
			float visibleAreaLeft = (-ItemContainer.content.anchoredPosition.x) + (ItemContainer.content.rect.width / 2);
			float visibleAreaRight = (-ItemContainer.content.anchoredPosition.x) + (ItemContainer.content.rect.width / 2) + ItemContainer.GetRectTransform().rect.width;
			// True when the visible span covers 0 to the content width: width 300, x 150 and
			// viewport 400 give 0 to 400, so scrolling stays off.
			return visibleAreaLeft <= 0 && visibleAreaRight >= ItemContainer.content.rect.width;
		}

		private void HandleTabClicked(int id)
		{
			NewTabChosenSignal.Dispatch(id);
		}

		public void SelectTab(int id)
		{
			ShowShopErrorMessage(false);
			Tabs[_selectedTab].Selected = false;
			_selectedTab = id;
			Tabs[_selectedTab].Selected = true;
		}

		public void TeaserShop()
		{
			this.gameObject.SetActive(true);
			_tween = HOTween.To(_rectTransform, TeaseShopAnimationDuration, new TweenParms().Prop("anchoredPosition", new Vector2(0, TeaseShopPositionY - _rectTransform.rect.height)));
			StartCoroutine(WaitTillEndOfTween());
		}

		public void OpenShop()
		{
			this.gameObject.SetActive(true);
			_tween = HOTween.To(_rectTransform, ShowShopAnimationDuration, new TweenParms().Prop("anchoredPosition", _anchoredPosition).Ease(AnimationCurve));
			StartCoroutine(WaitTillEndOfTween());
		}

		public void ShowLoadingAnimation(bool state)
		{
			AlsanorDebug.Log(panelLoadingAnimation, state, GetInstanceID());
			panelLoadingAnimation.SetActive(state);
		}

		public void FinishTweenInstantly()
		{
			// Jumps the current tween to its end so a waiting WaitTillEndOfTween can dispatch on
			// its next check.
			if (_tween != null)
				_tween.GoTo(float.MaxValue);
		}

		public void HideShop()
		{
			_tween = HOTween.To(_rectTransform, ShowShopAnimationDuration, new TweenParms().Prop("anchoredPosition", new Vector2(0, -_rectTransform.rect.height)).Ease(AnimationCurve));

			// Unity cannot start a coroutine on an inactive object, so no completion signal is
			// raised when hiding an inactive panel.
			if (gameObject.activeInHierarchy)
				StartCoroutine(WaitTillEndOfTween());
		}

		private IEnumerator WaitTillEndOfTween()
		{
			// Polls the shared _tween field, so if another slide replaces it, an earlier waiter
			// also waits for the newer tween before dispatching.
			while (_tween != null && !_tween.isComplete)
				yield return null;

			ShopAnimationCompletedSignal.Dispatch();
		}

		public void UnloadCurrentItems()
		{
			if (gameObject.activeInHierarchy)
				StartCoroutine(UnloadCurrentItemsCoroutine());
		}

		private IEnumerator UnloadCurrentItemsCoroutine()
		{
			ItemContainer.enabled = false;

			foreach (var item in _currentContentItems)
			{
				item.OnClick -= HandleItemClicked;
			}

			_unloadingItems = true;

			// Only items inside the visible span fly out, one every ItemAnimationInterval seconds;
			// the rest are simply released when Update clears the list.
			foreach (var item in _currentContentItems.Where(i => i != null && ItemIsVisible(i)))
			{
				_animating.Add(item);
				item.animation.Play(FLY_OUT_ANIMATION);
				yield return new WaitForSeconds(ItemAnimationInterval);
			}
		}

		public void LoadItems(List<ShopEntry> entries)
		{
			if (gameObject.activeInHierarchy)
				StartCoroutine(LoadItemsCoroutine(entries));
		}

		private IEnumerator LoadItemsCoroutine(List<ShopEntry> entries)
		{
			_loadingItems = true;

			// With no entries the error message shows and the flag stays set, so Update later
			// raises ContentLoadedSignal with no items.
			if (entries == null || entries.Count == 0)
			{
				ShowShopErrorMessage(true);
				yield break;
			}

			ItemContainer.enabled = false;

			Dictionary<PlayerItem, int> productCount = new Dictionary<PlayerItem, int>();

			for (int i = 0; i < entries.Count; i++)
			{
				ShopEntry entry = entries[i];

				// Counts entries per item kind starting at 0, so the first, second and third
				// entries of one kind get image variants 0, 1 and 2.
				if (productCount.ContainsKey(entry.playerItem))
				{
					productCount[entry.playerItem]++;
				}
				else
				{
					productCount.Add(entry.playerItem, 0);
				}

				CreateShopItem(entry, productCount[entry.playerItem]);
			}

			// Lets the frame end after the items were parented, before their positions are read
			// for visibility.
			yield return new WaitForEndOfFrame();

			ItemContainer.horizontalNormalizedPosition = 0;

			foreach (var item in _currentContentItems.Where((ShopItemView d) => d != null && ItemIsVisible(d)))
			{
				item.gameObject.SetActive(true);
				_animating.Add(item);
				item.animation.Play(FLY_IN_ANIMATION);
				yield return new WaitForSeconds(ItemAnimationInterval);
			}
		}

		private void CreateShopItem(ShopEntry entry, int id)
		{
			// The view sits in a child of the pooled object; that root is what ClearContentList
			// releases.
			var productItem = PoolManager.Get("ShopItem");

			productItem.transform.localScale = new Vector3(1f, 1f, 1f);
			var itemView = productItem.GetComponentInChildren<ShopItemView>();
			_currentContentItems.Add(itemView);
			productItem.transform.SetParent(ItemContainer.content);
			itemView.gameObject.SetActive(false);
			var product = entry.playerItem.ToString().ToLower();
			// TextColors and BannerColors are indexed by the item kind's numeric value, so each
			// array needs an entry for every kind used.
			itemView.Setup(entry, GetProductImage(product, id), TextColors[(int) entry.playerItem], BannerColors[(int) entry.playerItem], GetProductIcon(product));
		}

		private void ShowShopErrorMessage(bool state)
		{
			ShopErrorMessage.gameObject.SetActive(state);
		}

		public void ShowTransactionFailedMessage(bool state)
		{
			TransactionFailedMessage.gameObject.SetActive(state);
		}

		private Sprite GetProductImage(string product, int id)
		{
			// Matches sprites whose names start with icon_ plus the lowercased kind. An id past
			// the end is clamped, so with 2 matches id 3 picks the second, and no match gives
			// null.
			var list = ProductImages.Where(i => i.name.StartsWith("icon_" + product)).ToList();

			if (list.Count == 0)
				return null;

			return list[id >= list.Count ? list.Count - 1 : id];
		}

		private Sprite GetProductIcon(string product)
		{
			return ProductIcons.FirstOrDefault(i => i.name.StartsWith("icon_" + product));
		}

		private void HandleItemClicked(ShopEntry entry)
		{
			ItemClickedSignal.Dispatch(entry);
		}
	}
}
