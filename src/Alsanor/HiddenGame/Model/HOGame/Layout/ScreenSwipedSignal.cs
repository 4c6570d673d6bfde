using System;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// Tells listeners of a horizontal swipe over the screen: a positive direction for the next
	/// item, zero or negative for the previous one.
	/// </summary>
	public static class ScreenSwipedSignal
	{
		private static event Action<int> _swiped;

		public static void AddListener(Action<int> listener)
		{
			_swiped -= listener;
			_swiped += listener;
		}

		public static void RemoveListener(Action<int> listener)
		{
			_swiped -= listener;
		}

		public static void Dispatch(int direction)
		{
			Action<int> swiped = _swiped;
			if (swiped != null)
			{
				swiped(direction);
			}
		}
	}
}
