/*
 * Shows a puzzle tutorial and reports screen taps. While TapEnabled is true, each Fire1 press
 * dispatches ScreenTappedSignal. Setting TapEnabled also shows or hides the tap-to-play text.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Common
{
	public class PuzzleTutorialPanel : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.UI.Text _textTapToPlay;

		public Signal ScreenTappedSignal = new Signal();

		private Animation _tutorialAnimation;
		private bool _tapEnabled = true;

		public Animation TutorialAnimation
		{
			get
			{
				if (_tutorialAnimation == null)
				{
					// Looks up the first Animation in the children, including inactive ones, and
					// caches it. Indexing throws if there is none.
					_tutorialAnimation = GetComponentsInChildren<Animation>(true)[0];
				}

				return _tutorialAnimation;
			}
		}

		public bool TapEnabled
		{
			get { return _tapEnabled; }
			set
			{
				_tapEnabled = value;
				_textTapToPlay.gameObject.SetActive(value);
			}
		}

		private void Update()
		{
			if (TapEnabled && Input.GetButtonDown("Fire1"))
			{
				ScreenTappedSignal.Dispatch();
			}
		}
	}
}
