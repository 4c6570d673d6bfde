/*
 * Shows a product's amount, icon and optional gifted banner, and plays a bought animation whose
 * end is reported through AnimationCompleted.
 */
using System;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.ItemShop;

public class ProductLabelView : MonoBehaviour
{
	public const string GIFTED_TEXTKEY = "ItemShopScene.ShopItem.ProductLabel.GiftedText";

	public Text AmountText;
	public Text GiftedText;

	public Image Banner;
	public Image Icon;

	public event Action AnimationCompleted = delegate
	{
	};

	public void Setup(int amount, int gifted,Color textColor, Color bannerColor, Sprite icon)
	{
		AmountText.text = string.Format("+{0}", amount);
		AmountText.color = textColor;
		Icon.sprite = icon;
		
		// The gifted text and banner appear only when a gifted text exists and gifted is above
		// zero; otherwise both are hidden.
		if (GiftedText && gifted > 0)
		{
			GiftedText.text = string.Format(Localization.GetFormattedText(GIFTED_TEXTKEY.ToLower(),new string[] {gifted.ToString()}));
			Banner.color = bannerColor;
			GiftedText.gameObject.SetActive(true);
			Banner.gameObject.SetActive(true);
		}
		else
		{
			if (GiftedText)
				GiftedText.gameObject.SetActive(false);
			Banner.gameObject.SetActive(false);
		}
	}

	public void PlayBoughtAnimation()
	{
		animation.Play();
		StartCoroutine(AnimationCoroutine());
	}

	private IEnumerator AnimationCoroutine()
	{
		// Polls each frame until the default clip stops, then raises the event, which starts with
		// an empty handler so no null check is needed.
		while (animation.isPlaying)
		{
			yield return null;
		}

		AnimationCompleted();
	}
}
