using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.ChallengeCompleted
{
	/// <summary>
	/// Screen telling the player that a challenge is completed; its only control closes it.
	/// </summary>
	public class ChallengeCompletedView : View
	{
		public Signal ButtonClickedSignal = new Signal();

		[SerializeField]
		private Button _button;

		protected override void Start()
		{
			base.Start();
			_button.onClick.AddListener(ButtonClickedSignal.Dispatch);
		}
	}
}
