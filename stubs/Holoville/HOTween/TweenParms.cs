// Stand-in for HOTween's TweenParms (HOTween plugin not available here): the fluent settings of one tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Settings for HOTween.To/From: the properties to tween by name with their end (or, for From,
	/// start) values, easing, delay, loops, auto-kill and callbacks. Every call returns this object.
	/// </summary>
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal TweenCallbackEntry onStart;
		internal TweenCallbackEntry onUpdate;
		internal TweenCallbackEntry onComplete;

		/// <summary>
		/// Tweens the property or field of the target with this name to the value. A number given
		/// for a vector property means the same value on every axis.
		/// </summary>
		public TweenParms Prop(string p_propName, object p_endVal)
		{
			props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		/// <summary>
		/// Eases along a curve; the curve is not evaluated here, so the tween runs linearly.
		/// </summary>
		public TweenParms Ease(AnimationCurve p_animationCurve)
		{
			easeType = EaseType.Linear;
			return this;
		}

		/// <summary>
		/// Seconds to wait before the tween starts (and again after Restart).
		/// </summary>
		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		/// <summary>
		/// When false the tween stays alive after it completes and can be restarted.
		/// </summary>
		public TweenParms AutoKill(bool p_active)
		{
			autoKill = p_active;
			return this;
		}

		/// <summary>
		/// Number of loops, each lasting the tween's duration; -1 loops until the tween is killed.
		/// </summary>
		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms OnStart(TweenDelegate.TweenCallback p_function)
		{
			onStart = new TweenCallbackEntry(p_function);
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = new TweenCallbackEntry(p_function);
			return this;
		}

		/// <summary>
		/// Called after the last loop, or when the tween is completed by Complete or GoTo.
		/// </summary>
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = new TweenCallbackEntry(p_function);
			return this;
		}

		/// <summary>
		/// As OnComplete, handing the tween and these parameters to the callback in a TweenEvent.
		/// </summary>
		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onComplete = new TweenCallbackEntry(p_function, p_funcParms);
			return this;
		}
	}

	/// <summary>
	/// One callback of a tween, with or without parameters.
	/// </summary>
	internal sealed class TweenCallbackEntry
	{
		private readonly TweenDelegate.TweenCallback _callback;
		private readonly TweenDelegate.TweenCallbackWParms _callbackWParms;
		private readonly object[] _parms;

		public TweenCallbackEntry(TweenDelegate.TweenCallback callback)
		{
			_callback = callback;
		}

		public TweenCallbackEntry(TweenDelegate.TweenCallbackWParms callback, object[] parms)
		{
			_callbackWParms = callback;
			_parms = parms;
		}

		public void Invoke(IHOTweenComponent tween)
		{
			if (_callback != null)
				_callback();
			else if (_callbackWParms != null)
				_callbackWParms(new TweenEvent(tween, _parms));
		}
	}
}
