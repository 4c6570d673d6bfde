/*
 * Represents one pinned clue frame in the background. Show activates the frame and its pin only
 * for a non-null clue sprite, disables the button, and stores the given text.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Alsanor.HiddenGame.Views.GatherYourThoughts
{
	public class BackgroundFrame : MonoBehaviour
	{
		public RectTransform pin;
		public Button button;
		public Image imageClue;
		public string text;

		public void Show(Sprite clue, string text)
		{
			gameObject.SetActive(clue != null);
			pin.gameObject.SetActive(clue != null);
			button.enabled = false;
			imageClue.sprite = clue;
			this.text = text;
		}
	}
}
