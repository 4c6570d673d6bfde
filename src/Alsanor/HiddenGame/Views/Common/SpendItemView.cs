/*
 * Briefly shows a spent item's icon and negative amount, plays the Animation, then announces
 * completion and deactivates the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Collections;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Views.Common
{
	public class SpendItemView : View
	{
		[SerializeField] private Sprite _energyIcon;
		[SerializeField] private Sprite _cashIcon;
		[SerializeField] private Sprite _badgeIcon;

		[SerializeField] private Text _textAmount;

		[SerializeField] private Image _imageIcon;

		[SerializeField] private GameObject _panelSpendItem;

		public Signal AnimationCompletedSignal = new Signal();
		
		protected override void Start()
		{
			base.Start();

			_panelSpendItem.SetActive(false);
		}

		public void Show(PlayerItem itemType, int amount)
		{
			// Only Badge, Cash and Energy change the icon. Any other item keeps the previous
			// sprite.
			if (itemType == PlayerItem.Badge)
			{
				_imageIcon.sprite = _badgeIcon;
			}
					
			if (itemType == PlayerItem.Cash)
			{
				_imageIcon.sprite = _cashIcon;            
			}

			if (itemType == PlayerItem.Energy)
			{                            
				_imageIcon.sprite = _energyIcon;
			}
			
			// Example: amount 5 shows "-5".
			_textAmount.text = "-" + amount;

			// The object must be active before StartCoroutine, because Unity cannot start
			// coroutines on inactive objects.
			gameObject.SetActive(true);
			StartCoroutine(PlayAnimation()); 
		}
		
		private IEnumerator PlayAnimation()
		{
			animation.Play();
			while (animation.isPlaying)
			{
				yield return null;
			}
			// The signal is dispatched before deactivation, so listeners run while the view is
			// still active.
			AnimationCompletedSignal.Dispatch();
			gameObject.SetActive(false);
		}
		
	}
}
