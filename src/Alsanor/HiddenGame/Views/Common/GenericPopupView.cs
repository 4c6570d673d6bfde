/*
 * Defines PopupConfig, a bundle of text and index-matched arrays for buttons and toggles, and the
 * popup view that applies it. Show(state, config) switches the popup on or off and, when showing,
 * maps each config array onto the button and toggle at the same index. Every visibility change
 * also updates the progress-spinner suppression. Start makes each button dispatch
 * ButtonClickedSignal with its GameObject name, and Update keeps the GraphicRaycaster enabled
 * while the popup is active.
 */
using Alsanor.HiddenGame.Android;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Localization;
using static Alsanor.Services.SBS;

namespace Alsanor.HiddenGame.Views.Common
{
	/// <summary>
	/// Any array may be null or shorter than the view's buttons or toggles; Show checks each index
	/// against the array length before reading it.
	/// </summary>
	public struct PopupConfig
	{
		public GenericPopUpId id;
		public string message;
		public string body;
		public string[] buttonCaptions;
		public bool[] buttonStates;
		public UnityAction[] buttonCallbacks;
		public UnityAction<bool>[] toggleCallbacks;
		public bool[] toggleStates;

		public PopupConfig(GenericPopUpId id)
		{
			this.id = id;
			message = null;
			body = null;
			buttonCaptions = null;
			buttonStates = null;
			buttonCallbacks = null;
			toggleStates = null;
			toggleCallbacks = null;
			buttonStates = null;
		}
	}

	[RequireComponent(typeof(GraphicRaycaster))]
	public class GenericPopupView : View
	{
		public GenericPopUpId id;
		public Text textComponent;
		public Text bodyTextComponent;
		public Button[] buttons;
		public Toggle[] toggles;

		private bool isInitialized;
		private GraphicRaycaster _raycaster;

		public Signal<string> ButtonClickedSignal = new Signal<string>();

		/// <summary>
		/// Example: with three buttons and two buttonCallbacks, buttons 0 and 1 are shown with
		/// their callbacks and button 2 is hidden.
		/// </summary>
		public void Show(bool state, PopupConfig config)
		{
			gameObject.SetActive(state);
			if(state)
			{
				isInitialized = true;

				// A null message or body keeps the text already in the component.
				if (textComponent && config.message != null)
				{
					textComponent.text = config.message;
				}

				if (bodyTextComponent && config.body != null)
				{
					bodyTextComponent.text = config.body;
				}

				for (int i = 0; i < buttons.Length; i++)
				{
					// RemoveAllListeners clears only runtime listeners, so callbacks from an
					// earlier Show call do not fire again.
					buttons[i].onClick.RemoveAllListeners();
					if (config.buttonCallbacks != null && i < config.buttonCallbacks.Length)
					{
						buttons[i].gameObject.SetActive(true);
						buttons[i].onClick.AddListener(config.buttonCallbacks[i]);
					}
					else
					{
						// A button with no callback is hidden.
						buttons[i].gameObject.SetActive(false);
					}

					// Captions and interactable states are applied even to buttons that end up
					// hidden.
					if (config.buttonCaptions != null && i < config.buttonCaptions.Length)
					{
						buttons[i].SetText(config.buttonCaptions[i]);
					}

					if (config.buttonStates != null && i < config.buttonStates.Length)
					{
						buttons[i].interactable = config.buttonStates[i];
					}
				}

				AlsanorDebug.Log(toggles, config.toggleCallbacks, config.toggleStates);

				// Toggles are never hidden. A toggle with no callback keeps its earlier
				// interactable state.
				for (int i = 0; i < toggles.Length; i++)
				{
					toggles[i].onValueChanged.RemoveAllListeners();
					if (config.toggleCallbacks != null && i < config.toggleCallbacks.Length)
					{
						toggles[i].interactable = true;
						toggles[i].onValueChanged.AddListener(config.toggleCallbacks[i]);
					}
	
					if (config.toggleStates != null && i < config.toggleStates.Length)
					{
						toggles[i].isOn = config.toggleStates[i];
					}
				}
			}

			UpdateAndroidProgressSpinnerSuppression();
		}

		/// <summary>
		/// While the popup is active in the hierarchy, its GameObject is registered as a spinner
		/// suppressor. Once it is inactive, it is removed again.
		/// </summary>
		private void UpdateAndroidProgressSpinnerSuppression()
		{
			if (gameObject.activeInHierarchy)
			{
				ProgressSpinner.AddSuppressor(gameObject);
			}
			else
			{
				ProgressSpinner.RemoveSuppressor(gameObject);
			}
		}

		/// <summary>
		/// This overload sets only the message text and does not set isInitialized.
		/// </summary>
		public void Show(bool state, string message)
		{
			gameObject.SetActive(state);
			if(state)
			{
				if ((bool)textComponent)
				{
					textComponent.text = message;
				}
			}

			UpdateAndroidProgressSpinnerSuppression();
		}
		
		protected override void Start()
		{
			base.Start();
			_raycaster = GetComponent<GraphicRaycaster>();
			// isInitialized is set only by Show(true, config). A popup that starts active without
			// that call is hidden here.
			if (!isInitialized)
			{
				gameObject.SetActive(false);
			}

			foreach (var button in buttons)
			{
				// to prevent passing changing the closure by changing the loop variable
				var b = button;
				b.onClick.AddListener(() => { HandleOnClick(b); });
			}
			
			UpdateAndroidProgressSpinnerSuppression();
		}

		private void HandleOnClick(Button button)
		{
			ButtonClickedSignal.Dispatch(button.name);
		}

		/// <summary>
		/// Update runs only while the popup is active, so the raycaster is checked only while it is
		/// shown. A warning is reported each time it is found disabled.
		/// </summary>
		private void Update()
		{
			// there seems to be a bug in 4.5, which sometimes disables the raycaster of popups while they are shown, 
			// leaving them unfocused
			if (_raycaster && !_raycaster.enabled)
			{
				ErrorTracking.NotifyError("Raycaster disabled for GenericPopup: " + id, "Raycaster should be enabled as long as popup is active!", Alsanor.Services.ErrorTracking.SbsErrorTracking.LogSeverity.Warning);
				_raycaster.enabled = true;
			}
		}
	}
}
