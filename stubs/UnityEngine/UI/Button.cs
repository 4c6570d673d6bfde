// Stand-in for Unity UI's Button (engine not available here): its click event really calls its listeners.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI button. Nobody taps here, but <c>onClick.Invoke()</c> calls the listeners.
	/// </summary>
	public class Button : Selectable
	{
		private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		/// <summary>
		/// The event of a click.
		/// </summary>
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
			set { _onClick = value; }
		}
	}
}
