/*
 * Swaps a puzzle target from its start images to its final images. After the given delay it grows
 * and fades the final images over one second, then calls back.
 */
using Holoville.HOTween;
using UnityEngine;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.Puzzle.Timing
{
	public class TimingPuzzleTargetView : BaseView
	{
		public CanvasGroup StartImagesContainer;
		public CanvasGroup FinalImagesContainer;
		public Vector2 CrosshairTarget;

		public void Complete(float delay, System.Action done)
		{
			StartImagesContainer.gameObject.SetActive(false);
			FinalImagesContainer.gameObject.SetActive(true);

			HOTween.To(FinalImagesContainer.transform, 1f, new TweenParms()
					   .Prop("localScale", 2)
					   .Delay(delay));
			// Only the fade reports completion, so `done` runs once the final images are fully
			// transparent.
			HOTween.To(FinalImagesContainer, 1f, new TweenParms()
					   .Prop("alpha", 0)
					   .Delay(delay)
					   .OnComplete(() => done()));
		}
	}
}
