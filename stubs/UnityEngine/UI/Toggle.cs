// Stand-in for Unity UI's Toggle (engine not available here): an on/off flag whose changes call the listeners.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI on/off switch. Changing <see cref="isOn"/> calls the <see cref="onValueChanged"/> listeners, as in Unity.
	/// </summary>
	public class Toggle : Selectable
	{
		/// <summary>
		/// The event of a change, with the new value.
		/// </summary>
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		private bool _isOn;

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value)
				{
					return;
				}
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
