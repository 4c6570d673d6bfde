/*
 * Shows one speaker as layered UI images, either a front body with a mood-specific head or a back
 * view, each sized to its sprite and placed by the character's layout config.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Dialogues;

public class CharacterView : strange.extensions.mediation.impl.View
{
	[SerializeField] Image _head;
	[SerializeField] Image _front;
	[SerializeField] Image _back;
	
	[NonSerialized]
	public Vector2 StartPosition;
	[NonSerialized]
	public RectTransform RectTransform;

	protected override void Awake()
	{
		base.Awake();
		RectTransform = GetComponent<RectTransform>();
		// Holds the anchored position set in the editor, which CharacterGroupView uses as both the
		// reset target and the slide-in target.
		StartPosition = RectTransform.anchoredPosition;	
	}

	public void SetCharacter(Speaker speaker, CharacterData characterData, float scaleFactor)
	{
		// Renaming the GameObject to the speaker id is how CharacterGroupView finds this view
		// again for the next line.
		name = speaker.Id;
		
		HideEverything();
		
		if(!speaker.showBack) {
			SetSpriteAndPosition(_front, characterData.FrontSprite, characterData.Config.Front);
			// Uses the first mood layer whose mood matches; if none matches, the head keeps its
			// current position.
			CharacterConfig.MoodLayerLayout moodLayout = characterData.Config.MoodLayers.FirstOrDefault(ml => ml.Mood == speaker.Mood);
			SetSpriteAndPosition(_head, characterData.GetSpriteForMood(speaker.Mood), moodLayout != null ? moodLayout.Layout : null);
		}
		else {
			SetSpriteAndPosition(_back, characterData.BackSprite, characterData.Config.Back);
		}

		transform.localScale = Vector3.one * scaleFactor;
	}

	void HideEverything()
	{
		_head.gameObject.SetActive(false);
		_front.gameObject.SetActive(false);
		_back.gameObject.SetActive(false);
	}

	private void SetSpriteAndPosition(Image image, Sprite sprite, LayerLayout layout)
	{
		image.sprite = sprite;
		// Sizes the image to the sprite's native pixel size before the layout's origin, if any, is
		// applied.
		image.SetNativeSize();

		if (layout != null) {
			image.rectTransform.anchoredPosition = layout.Origin;
		}
		image.gameObject.SetActive(true);
	}
}
