/*
 * Displays one shop entry with its image, price button, product label and an optional badge, and
 * reports buy clicks through OnClick with the entry. The view is pooled: Setup fills it for an
 * entry, StartAnimations shows the badge, and Reset restores its starting position and drops the
 * click listener before release.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;
using Object = UnityEngine.Object;

public class ShopItemView : MonoBehaviour
{
	[SerializeField]
	private Image _image;

	[SerializeField]
	private Button _buyButton;

	[SerializeField]
	private Image _cashIcon;

	[SerializeField]
	private ProductLabelView ProductLabel;

	[SerializeField]
	private Animation _bestPriceAnimation;

	public event Action AnimationCompleted = delegate { };

	public event Action<ShopEntry> OnClick = delegate { };

	private ShopEntry _entry;
	private RectTransform _containerRectTransform;
	private RectTransform _rectTransform;
	private Vector2 _anchoredPosition;

	private void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
		_anchoredPosition = _rectTransform.anchoredPosition;
	}

	public RectTransform ContainerRectTransform
	{
		get
		{
			// Looked up once from the parent, whose rect ItemShopView uses for visibility tests.
			if (!_containerRectTransform)
			{
				_containerRectTransform = transform.parent.GetComponent<RectTransform>();
			}

			return _containerRectTransform;
		}
	}

	public virtual void Setup(ShopEntry entry, Sprite image, Color textColor, Color bannerColor, Sprite icon)
	{
		Setup(entry);
		ProductLabel.Setup(entry.amount, entry.gifted, textColor, bannerColor, icon);

		// Forwards the end of the label's bought animation as this view's AnimationCompleted.
		ProductLabel.AnimationCompleted += () =>
			{
				AnimationCompleted();
			};

		_image.sprite = image;
	}

	public virtual void Setup(ShopEntry entry)
	{
		_entry = entry;

		// Entries that are not purchases show the numeric price with the cash icon; purchases show
		// the product's price text without it.
		if (!entry.IsPurchase)
		{
			_buyButton.GetComponentsInChildren<Text>(true).First().text = _entry.price.ToString();
			_cashIcon.gameObject.SetActive(true);
		}
		else
		{
			_buyButton.SetText(_entry.product.priceText);
			_cashIcon.gameObject.SetActive(false);
		}

		_bestPriceAnimation.gameObject.SetActive(false);

		// Removing before adding keeps a single click listener when a pooled view is set up again.
		_buyButton.onClick.RemoveListener(HandleClick);
		_buyButton.onClick.AddListener(HandleClick);
	}

	private void HandleClick()
	{
		OnClick(_entry);
	}

	public void StartAnimations()
	{
		// Most popular wins over best deal; with neither flag the badge stays hidden, as Setup
		// left it.
		if (_entry.mostPopular)
		{
			_bestPriceAnimation.gameObject.SetActive(true);
			_bestPriceAnimation.GetComponentInChildren<Text>().text = Localization.GetText("itemshopscene.shopitem.productlabel.mostpopular");
			_bestPriceAnimation.Play();
		}
		else if (_entry.bestDeal)
		{
			_bestPriceAnimation.gameObject.SetActive(true);
			_bestPriceAnimation.GetComponentInChildren<Text>().text = Localization.GetText("itemshopscene.shopitem.productlabel.bestdeal");
			_bestPriceAnimation.Play();
		}
	}

	public void PlayBoughtAnimation()
	{
		ProductLabel.PlayBoughtAnimation();
	}

	public void Reset()
	{
		_rectTransform.anchoredPosition = _anchoredPosition;
		_buyButton.onClick.RemoveListener(HandleClick);
	}
}
