/*
 * Splits a TimeSpan into days, hours, minutes and seconds, each padded to two digits, across four
 * slots in that order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace Alsanor.HiddenGame.Views.EpisodeGate
{
	public class EpisodeGateTimerView : MonoBehaviour
	{
		[SerializeField] EpisodeGateTimerSlot[] timerSlots = null;

		public void SetTime(TimeSpan time)
		{
			// Negative spans are ignored, so the previous digits stay. For example, 1 day 2h 3m 4s
			// shows as 01 02 03 04, and 100 days shows three digits.
			if(time.Ticks >= 0)
			{
				timerSlots[0].SetValue(time.Days.ToString("00"));
				timerSlots[1].SetValue(time.Hours.ToString("00"));
				timerSlots[2].SetValue(time.Minutes.ToString("00"));
				timerSlots[3].SetValue(time.Seconds.ToString("00"));
			}
		}
	}
}
