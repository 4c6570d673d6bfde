using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.HiddenGame.Views
{
	/// <summary>
	/// The device's back button (Escape, Unity's "Cancel" button). Screens push a handler when
	/// they open and pop it when they close; a back press calls only the handler pushed last.
	/// The component sits in the start scene and lives across scene loads.
	/// </summary>
	public class BackButtonView : MonoBehaviour
	{
		private const string BACK_BUTTON = "Cancel";

		private static readonly List<Action> _handlers = new List<Action>();

		public static void PushBackButtonHandler(Action handler)
		{
			_handlers.Add(handler);
		}

		/// <summary>
		/// Removes the handler pushed last that equals the given one, wherever it stands; a handler
		/// that is not pushed is ignored, so closing screens may pop unconditionally.
		/// </summary>
		public static void PopBackButtonHandler(Action handler)
		{
			int index = _handlers.LastIndexOf(handler);
			if (index >= 0)
			{
				_handlers.RemoveAt(index);
			}
		}

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		private void Update()
		{
			if (Input.GetButtonDown(BACK_BUTTON) && _handlers.Count > 0)
			{
				_handlers[_handlers.Count - 1]();
			}
		}
	}
}
