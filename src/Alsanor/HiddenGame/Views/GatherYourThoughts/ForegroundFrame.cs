/*
 * Animates a foreground clue frame in and out. Show and MoveOut return their coroutine so callers
 * can yield until the clip ends.
 */
using Alsanor.HiddenGame.Controller;
using UnityEngine;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Localization;
using UnityEngine.UI;


namespace Alsanor.HiddenGame.Views.GatherYourThoughts
{
	[RequireComponent( typeof( RectTransform ) )]
	public class ForegroundFrame : MonoBehaviour
	{
		public RectTransform rectTransform;
		public Image imageClue;
		public Text text;
		[SerializeField] AnimationClip _moveToCenter;
		[SerializeField] AnimationClip _moveOut;
		CanvasScaler _canvasScaler;

		void Awake()
		{
			// Looked up once from the parents; Show reads its reference resolution, so the frame
			// must sit under a CanvasScaler.
			_canvasScaler = GetComponentInParent<CanvasScaler>();
		}

		public Coroutine Show(Sprite clue, string label)
		{
			gameObject.SetActive(true);

			imageClue.sprite = clue;
			text.text = label;

			// Sets x to half the sum of the reference width and the label width; with 1920 and 400
			// that is 1160, applied before the move-to-center clip plays.
			float offset = (_canvasScaler.referenceResolution.x + text.rectTransform.rect.width) / 2;
			rectTransform.anchoredPosition = new Vector2(offset, rectTransform.anchoredPosition.y);

			return StartCoroutine(animation.PlayAnimationRoutine(_moveToCenter));
		}

		public Coroutine MoveOut()
		{
			return StartCoroutine(animation.PlayAnimationRoutine(_moveOut));
		}
	}
}
