/*
 * Shows the framerate as "current/target" text, refreshed about every half second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class FramerateView : MonoBehaviour
	{
		private const float UPDATE_RATE = 0.5f;

		public Text labelFramerate;
		private float _time;

		void Update()
		{
			_time += Time.deltaTime;

			if (_time >= UPDATE_RATE)
			{
				_time = 0.0f;

				// The rate comes from the last frame's deltaTime alone: 0.02 seconds rounds to 50.
				labelFramerate.text = string.Format("{0}/{1}", Mathf.RoundToInt(1.0f / Time.deltaTime), Application.targetFrameRate);
			}
		}
	}
}
