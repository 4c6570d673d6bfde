// Stand-in for HOTween's Tweener (HOTween plugin not available here): one running tween of a target's properties, stepped each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Moves the named properties of its target from their start to their end values over its
	/// duration (per loop), after its delay. HOTween's updater steps it every frame with
	/// Time.deltaTime; it fires OnStart at its first step, OnUpdate after each step and OnComplete
	/// after the last loop.
	/// </summary>
	public class Tweener : IHOTweenComponent
	{
		/// <summary>
		/// One tweened property or field: how to set it and its start and end values.
		/// </summary>
		private sealed class PropTween
		{
			public PropertyInfo property;
			public FieldInfo field;
			public Type valueType;
			public object from;
			public object to;
		}

		private readonly List<PropTween> _props = new List<PropTween>();
		private readonly float _duration;
		private readonly TweenParms _parms;
		private readonly bool _isFrom;
		private float _delayLeft;
		private float _position;
		private bool _started;
		private bool _isPaused;
		private bool _isComplete;
		private bool _isKilled;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			_duration = duration;
			_parms = parms;
			_isFrom = isFrom;
			_delayLeft = parms.delay;

			Type type = target.GetType();
			foreach (var prop in parms.props)
			{
				var p = new PropTween();
				p.property = type.GetProperty(prop.Key, BindingFlags.Public | BindingFlags.Instance);
				if (p.property != null && p.property.CanWrite)
				{
					p.valueType = p.property.PropertyType;
				}
				else
				{
					p.property = null;
					p.field = type.GetField(prop.Key, BindingFlags.Public | BindingFlags.Instance);
					if (p.field == null)
					{
						// As HOTween does, an unknown property is reported and left out.
						Debug.LogWarning("HOTween: " + type.Name + " has no settable property " + prop.Key);
						continue;
					}
					p.valueType = p.field.FieldType;
				}
				object value = ConvertValue(prop.Value, p.valueType);
				if (isFrom)
				{
					// From: the given value is the start, the current one the end; the target jumps
					// to the start at once.
					p.from = value;
					p.to = GetValue(p);
					SetValue(p, value);
				}
				else
				{
					p.to = value;
				}
				_props.Add(p);
			}
		}

		public object target { get; private set; }

		public float delay
		{
			get { return _parms.delay; }
		}

		/// <summary>
		/// True once the last loop has ended (never for endless loops).
		/// </summary>
		public bool isComplete
		{
			get { return _isComplete; }
		}

		private float FullDuration
		{
			get { return _duration * _parms.loops; }
		}

		private bool IsEndless
		{
			get { return _parms.loops < 0; }
		}

		public void Play()
		{
			_isPaused = false;
		}

		public void Pause()
		{
			_isPaused = true;
		}

		/// <summary>
		/// Goes back to the start values, waits the delay again when played, and pauses.
		/// </summary>
		public void Rewind()
		{
			_position = 0f;
			_delayLeft = _parms.delay;
			_isComplete = false;
			_isPaused = true;
			if (_started)
				Apply();
		}

		public void Restart()
		{
			Rewind();
			_isPaused = false;
		}

		/// <summary>
		/// Jumps to the end and fires OnComplete; endless loops are left running.
		/// </summary>
		public void Complete()
		{
			if (_isKilled || _isComplete || IsEndless)
				return;
			GoTo(FullDuration);
		}

		/// <summary>
		/// Jumps to this time (in seconds, loops included, delay skipped). A time at or past the end
		/// completes the tween. Answers whether it is complete.
		/// </summary>
		public bool GoTo(float p_time)
		{
			if (_isKilled)
				return _isComplete;
			_delayLeft = 0f;
			if (!_started)
				Startup();
			_position = IsEndless ? Math.Max(0f, p_time) : Math.Min(Math.Max(0f, p_time), FullDuration);
			_isComplete = false;
			Apply();
			if (!IsEndless && _position >= FullDuration)
				Finish();
			return _isComplete;
		}

		/// <summary>
		/// Stops the tween for good and drops it from the updater.
		/// </summary>
		public void Kill()
		{
			_isKilled = true;
			HOTween.Remove(this);
		}

		/// <summary>
		/// Fires the callback on the given event, replacing one set before.
		/// </summary>
		public void ApplyCallback(CallbackType p_callbackType, TweenDelegate.TweenCallback p_callback)
		{
			var entry = new TweenCallbackEntry(p_callback);
			switch (p_callbackType)
			{
				case CallbackType.OnStart:
					_parms.onStart = entry;
					break;
				case CallbackType.OnUpdate:
					_parms.onUpdate = entry;
					break;
				case CallbackType.OnComplete:
					_parms.onComplete = entry;
					break;
			}
		}

		/// <summary>
		/// One frame's step, called by the updater.
		/// </summary>
		internal void Step(float deltaTime)
		{
			if (_isKilled || _isPaused || _isComplete)
				return;
			// A destroyed Unity object cannot be tweened any more.
			var unityObject = target as UnityEngine.Object;
			if (ReferenceEquals(unityObject, null) == false && !unityObject)
			{
				Kill();
				return;
			}
			if (_delayLeft > 0f)
			{
				_delayLeft -= deltaTime;
				if (_delayLeft > 0f)
					return;
				deltaTime = -_delayLeft;
				_delayLeft = 0f;
			}
			if (!_started)
				Startup();
			_position += deltaTime;
			if (!IsEndless && _position >= FullDuration)
			{
				_position = FullDuration;
				Apply();
				Finish();
				return;
			}
			Apply();
			if (_parms.onUpdate != null)
				_parms.onUpdate.Invoke(this);
		}

		/// <summary>
		/// Takes the start values of a To tween (at its first step, after the delay).
		/// </summary>
		private void Startup()
		{
			_started = true;
			if (!_isFrom)
			{
				foreach (var p in _props)
					p.from = GetValue(p);
			}
			if (_parms.onStart != null)
				_parms.onStart.Invoke(this);
		}

		private void Finish()
		{
			_isComplete = true;
			if (_parms.onComplete != null)
				_parms.onComplete.Invoke(this);
			// The callback may have restarted or killed the tween.
			if (_isComplete && _parms.autoKill && !_isKilled)
				Kill();
		}

		/// <summary>
		/// Sets every property to its value at the current position.
		/// </summary>
		private void Apply()
		{
			float t;
			int loop;
			if (_duration <= 0f || (!IsEndless && _position >= FullDuration))
			{
				loop = Math.Max(_parms.loops, 1) - 1;
				t = 1f;
			}
			else
			{
				loop = (int)(_position / _duration);
				t = (_position - loop * _duration) / _duration;
			}
			if (_parms.loopType == LoopType.Yoyo && loop % 2 == 1)
				t = 1f - t;
			if (_parms.easeType == EaseType.EaseOutQuad)
				t = t * (2f - t);
			foreach (var p in _props)
				SetValue(p, Lerp(p.from, p.to, t));
		}

		private object GetValue(PropTween p)
		{
			return p.property != null ? p.property.GetValue(target, null) : p.field.GetValue(target);
		}

		private void SetValue(PropTween p, object value)
		{
			if (p.property != null)
				p.property.SetValue(target, value, null);
			else
				p.field.SetValue(target, value);
		}

		/// <summary>
		/// Turns a number given for a vector into the same value on every axis, and any number given
		/// for a float into a float.
		/// </summary>
		private static object ConvertValue(object value, Type type)
		{
			bool isNumber = value is int || value is float || value is double || value is long;
			if (!isNumber)
				return value;
			float f = Convert.ToSingle(value);
			if (type == typeof(float))
				return f;
			if (type == typeof(Vector3))
				return new Vector3(f, f, f);
			if (type == typeof(Vector2))
				return new Vector2(f, f);
			return Convert.ChangeType(value, type);
		}

		private static object Lerp(object a, object b, float t)
		{
			if (a is float)
			{
				float fa = (float)a;
				return fa + ((float)b - fa) * t;
			}
			if (a is Vector2)
			{
				var va = (Vector2)a;
				var vb = (Vector2)b;
				return new Vector2(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t);
			}
			if (a is Vector3)
			{
				var va = (Vector3)a;
				var vb = (Vector3)b;
				return new Vector3(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t, va.z + (vb.z - va.z) * t);
			}
			if (a is Color)
			{
				var ca = (Color)a;
				var cb = (Color)b;
				return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
			}
			// Values that cannot be blended jump at the end.
			return t >= 1f ? b : a;
		}
	}
}
