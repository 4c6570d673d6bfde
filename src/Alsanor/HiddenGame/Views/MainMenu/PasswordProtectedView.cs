/*
 * Shows a localized placeholder in a text field and opens a numeric touch-screen keyboard when the
 * view is clicked. Update copies the keyboard's text into the field each frame. The redeem button
 * sends the field text through InputFieldUpdatedSignal.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Views.MainMenu
{

	public class PasswordProtectedView : BaseView
	{
		[SerializeField]
		private Text _codeInputField;

		[SerializeField]
		private Button _redeemButton;

		private TouchScreenKeyboard _touchScreenKeyboard;

		public Signal<string> InputFieldUpdatedSignal = new Signal<string>();

		public string InputFieldText { set { _codeInputField.text = value; } }

		protected override void Start()
		{
			base.Start();
			_codeInputField.text = Localization.GetText( "mainmenuscene.settingsmenu.menu.inputfieldredemcode" );
			_redeemButton.onClick.AddListener( InputUpdated );
			GetComponent<PointerListener>().onClick.AddListener( TriggerTouchScreenKeyboard );
		}

		private void TriggerTouchScreenKeyboard( PointerListener listener )
		{
			// A new keyboard opens only when none is active and the platform reports
			// TouchScreenKeyboard.isSupported.
			if( _touchScreenKeyboard == null || !_touchScreenKeyboard.active )
			{
				if( TouchScreenKeyboard.isSupported )
				{
					_touchScreenKeyboard = TouchScreenKeyboard.Open( _codeInputField.text, TouchScreenKeyboardType.NumberPad, false, false, false, false );
				}
			}
		}

		protected override void Update()
		{
			if( _touchScreenKeyboard != null )
			{
				// Keeps copying after the keyboard closes, until InputUpdated drops the reference.
				_codeInputField.text = _touchScreenKeyboard.text;
			}
		}

		public void InputUpdated()
		{
			// A redeem click is ignored while the keyboard is still open; otherwise the reference
			// is cleared so Update stops overwriting the field, and the text is sent.
			if( _touchScreenKeyboard != null && _touchScreenKeyboard.active )
			{
				return;
			}

			_touchScreenKeyboard = null;
			InputFieldUpdatedSignal.Dispatch( _codeInputField.text );
		}
	}
}
