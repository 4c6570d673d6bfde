using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Views.Common
{
	/// <summary>
	/// Base of the game's views. Besides strange's mediation it reports input on the whole screen:
	/// a tap (press and release without a swipe) while TapEnabled, and a horizontal swipe while
	/// SwipeEnabled; it also reports when the app is paused or resumed.
	/// Subclasses that override Update without calling base get no tap or swipe signals.
	/// </summary>
	public class BaseView : View, IBaseView
	{
		/// <summary>
		/// Share of the screen width a press has to move sideways to count as a swipe.
		/// </summary>
		private const float SWIPE_MIN_SCREEN_SHARE = 0.1f;

		/// <summary>
		/// Dispatched when a tap ends while TapEnabled.
		/// </summary>
		public Signal ScreenTappedSignal = new Signal();

		/// <summary>
		/// Dispatched with 1 for a swipe to the left (towards the next item) and -1 for a swipe to
		/// the right, while SwipeEnabled.
		/// </summary>
		public Signal<int> ScreenSwipedSignal = new Signal<int>();

		/// <summary>
		/// Dispatched with true when the app goes to the background and false when it returns.
		/// </summary>
		public Signal<bool> AppPauseStatusChangedSignal = new Signal<bool>();

		private bool _tapEnabled = true;
		private bool _pressed;
		private Vector3 _pressPosition;

		/// <summary>
		/// Whether taps are reported; on by default.
		/// </summary>
		public bool TapEnabled
		{
			get { return _tapEnabled; }
			set { _tapEnabled = value; }
		}

		/// <summary>
		/// Whether swipes are reported; off by default.
		/// </summary>
		public bool SwipeEnabled { get; set; }

		/// <summary>
		/// Sets the view up; the mediator calls it once registered.
		/// </summary>
		public virtual void Init()
		{
		}

		protected virtual void Update()
		{
			if (Input.GetButtonDown("Fire1"))
			{
				_pressed = true;
				_pressPosition = Input.mousePosition;
			}

			if (_pressed && Input.GetButtonUp("Fire1"))
			{
				_pressed = false;
				float deltaX = Input.mousePosition.x - _pressPosition.x;
				if (Mathf.Abs(deltaX) >= Screen.width * SWIPE_MIN_SCREEN_SHARE)
				{
					if (SwipeEnabled)
					{
						ScreenSwipedSignal.Dispatch(deltaX < 0 ? 1 : -1);
					}
				}
				else if (TapEnabled)
				{
					ScreenTappedSignal.Dispatch();
				}
			}
		}

		protected virtual void OnApplicationPause(bool paused)
		{
			AppPauseStatusChangedSignal.Dispatch(paused);
		}
	}
}
