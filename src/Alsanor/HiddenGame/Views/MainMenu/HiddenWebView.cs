using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	/// <summary>
	/// Panel that shows a web page (support and feedback forms). The page goes to the device's
	/// web display; the panel is shown once it has been handed over and stays until closed.
	/// </summary>
	public class HiddenWebView : View
	{
		/// <summary>
		/// Dispatched when the user closes the panel.
		/// </summary>
		public Signal DismissSignal = new Signal();

		[SerializeField]
		private Button _closeButton;

		/// <summary>
		/// The page shown last.
		/// </summary>
		public string Url { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			if (_closeButton != null)
			{
				_closeButton.onClick.AddListener(Dismiss);
			}
		}

		public void LoadPageAndShowWhenDone(string url)
		{
			Url = url;
			Application.OpenURL(url);
			gameObject.SetActive(true);
		}

		private void Dismiss()
		{
			gameObject.SetActive(false);
			DismissSignal.Dispatch();
		}
	}
}
