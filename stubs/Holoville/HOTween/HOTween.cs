// Stand-in for HOTween's HOTween class (HOTween plugin not available here): creates tweens and steps them every frame.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Entry point of the tween engine. Tweens start at once, with no init call; a hidden
	/// GameObject kept across scenes steps them each frame.
	/// </summary>
	public class HOTween
	{
		private static readonly List<Tweener> _tweens = new List<Tweener>();
		private static TweenUpdater _updater;

		/// <summary>
		/// Tweens the target's properties from their current values to those in the parms.
		/// </summary>
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(new Tweener(p_target, p_duration, p_parms, false));
		}

		/// <summary>
		/// Tweens the target's properties from the values in the parms back to their current ones;
		/// the target jumps to the given values at once.
		/// </summary>
		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(new Tweener(p_target, p_duration, p_parms, true));
		}

		private static Tweener Add(Tweener tween)
		{
			if (!_updater)
			{
				var go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				_updater = go.AddComponent<TweenUpdater>();
			}
			_tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tweener tween)
		{
			_tweens.Remove(tween);
		}

		/// <summary>
		/// Steps every live tween; a copy is walked since callbacks add and kill tweens.
		/// </summary>
		internal static void Update(float deltaTime)
		{
			foreach (var tween in _tweens.ToArray())
				tween.Step(deltaTime);
		}
	}
}
