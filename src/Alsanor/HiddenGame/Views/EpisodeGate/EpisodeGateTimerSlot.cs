/*
 * Shows one timer field, replacing its text and playing its animation only when the value actually
 * changes, so unchanged digits stay still between ticks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.EpisodeGate
{
	public class EpisodeGateTimerSlot : MonoBehaviour
	{
        [SerializeField] private Text labelValue;
        [SerializeField] private Animation animationComponent;
        
		public void SetValue(string value)
		{
			if(labelValue.text != value)
			{
				labelValue.text = value;
                animationComponent.Play();
			}
		}
	}
}
