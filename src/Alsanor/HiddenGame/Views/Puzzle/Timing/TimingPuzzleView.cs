/*
 * Builds a timing puzzle from its config and runs it. Each configured target becomes a view with
 * hidden start and final image groups, queued in config order. ActivateNextTarget hands the next
 * queued target to the crosshair and shows its start images, and a tap fires the crosshair unless
 * paused. When the crosshair reports a destroyed target, that target plays its completion and then
 * calls ActivateNextTarget again, and the completed signal fires if the queue is already empty.
 * Separately, the effect background containers loop a staggered scale-and-fade animation whose
 * tweens are paused and resumed together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Puzzle;
using strange.extensions.signal.impl;
using Holoville.HOTween;
using System.Collections;

namespace Alsanor.HiddenGame.Views.Puzzle.Timing
{
	public class TimingPuzzleView : BasePuzzleView<TimingPuzzleConfig>
	{
		public Signal TimingPuzzleCompletedSignal = new Signal();

		[SerializeField]
		private float _delayShowFinalImage;

		[SerializeField]
		private TimingPuzzleCrosshair _crosshair;

		[SerializeField]
		private Transform _targetsContainer;

		[SerializeField]
		private float _effectTweenLength = 0.5f;
		
		[SerializeField]
		private Vector3 _effectScaleTo = new Vector3(1.2f, 1.2f, 1.2f);

		[SerializeField]
		private RectTransform[] _effectBackgroundContainer;

		[SerializeField]
		private float _effectAlphaTo;

		/// <summary>
		/// Targets in config order; each is removed when handed to the crosshair, so the queue
		/// holds only targets not yet shown.
		/// </summary>
		private Queue<TimingPuzzleTargetView> _targets = new Queue<TimingPuzzleTargetView>();
		private List<Tweener> _tweens = new List<Tweener>();
		/// <summary>
		/// Per effect container, whether its tweens were already recreated with zero start delay;
		/// TweenContainer resets it to false whenever it builds them.
		/// </summary>
		private Dictionary<RectTransform, bool> tweenEffectRunOnceForContainers = new Dictionary<RectTransform, bool>();
		private bool _paused;

		/// <summary>
		/// Plays or pauses every stored background tween, skipping null entries.
		/// </summary>
		public bool ToggleEffect {
			set
			{
				foreach (var tween in _tweens.Where(t => t != null))
				{
					if (value)
						tween.Play();
					else
						tween.Pause();
				}
			}
		}

		protected override void Start()
		{
			base.Start();

			_crosshair.TargetDestroyedSignal.AddListener(TargetDestroyed);
			// Taps anywhere on this object fire at the current target; while paused they are
			// ignored.
			gameObject.AddComponent<PointerListener>()
				.onDown
				.AddListener(a => { if (!_paused) _crosshair.FireOnTarget(); });

			ToggleCrosshairs(false);
			// Starts with the crosshair disabled and pauses whichever background tweens exist at
			// this point.
			ToggleEffect = false;
		}

		private void TargetDestroyed(TimingPuzzleTargetView target)
		{
			_crosshair.gameObject.SetActive(false);

			// The queue is checked before the destroyed target's own completion runs, so the
			// signal fires as the last target starts its completion animation.
			if (_targets.IsNullOrEmptyList())
				CompletePuzzle();
			
			// ActivateNextTarget runs as the callback once the final images have faded, which
			// chains the targets one after another.
			target.Complete(_delayShowFinalImage, ActivateNextTarget);
		}

		public override void SetupPuzzleView(
			TimingPuzzleConfig config,
			Dictionary<string, Sprite> sprites,
			float scaleFactor)
		{
			// Scale Factor setzen. Wird im lokalen Puzzle-Space noch gebraucht.
			this.scaleFactor = scaleFactor;

			// Hintergrundbild setzen.
			SetBackground(config, sprites, null);

			// Each effect container receives the same background as the main one, so the looping
			// scale and fade shows copies of it.
			foreach (var effectBackground in _effectBackgroundContainer)
			{
				SetBackground(config, sprites, effectBackground);
			}
			SetupBackgroundEffect();


			
			// Für jede definierte Target wird ein eigener Container erstellt. Dieser enthält alle Layer-Sprites.
			config.PuzzleTargets.ForEach(puzzleTarget => CreatePuzzleTarget(puzzleTarget, sprites));
		}
		
		// Benötigt um CrosshairTargetPosition zu berechnen:
		// PuzzleTarget.Origin
    
		private void CreatePuzzleTarget(
			TimingPuzzleTargetLayout puzzleTarget,
			Dictionary<string, Sprite> sprites)
		{
			var timingPuzzleTargetView = _targetsContainer.CreateChildGameObjectWithComponent<TimingPuzzleTargetView>();
			
			timingPuzzleTargetView.StartImagesContainer = CreateTargetImages(puzzleTarget.TargetLayoutsStart, sprites, timingPuzzleTargetView.transform);
			timingPuzzleTargetView.FinalImagesContainer = CreateTargetImages(puzzleTarget.TargetLayoutsFinal, sprites, timingPuzzleTargetView.transform);

			// The target origin is scaled into puzzle space; for example, origin (200, 100) with
			// scale factor 0.5 gives (100, 50).
			timingPuzzleTargetView.CrosshairTarget = (puzzleTarget.Target.Origin * scaleFactor);
			_targets.Enqueue(timingPuzzleTargetView);
		}

		private CanvasGroup CreateTargetImages(List<LayerLayout> targetLayouts, Dictionary<string, Sprite> sprites, Transform parent)
		{
			var targetImagesContainer = parent.CreateChildGameObjectWithComponent<CanvasGroup>();

			targetLayouts.ForEach(
			   puzzlePart => CreateGameObjectAndAttachImage(puzzlePart, sprites, targetImagesContainer.transform));

			// Both image groups start hidden; ActivateNextTarget shows the start group and the
			// target's Complete shows the final group.
			targetImagesContainer.gameObject.SetActive(false);
			return targetImagesContainer;
		}

		public void ToggleCrosshairs(bool status)
		{
			_crosshair.EnableCrosshairs(status);
		}

		public void Pause(bool status, bool hideTimingPuzzleCrosshair)
		{
			_paused = status;
			_crosshair.PausAnimations(status, hideTimingPuzzleCrosshair);
		}

		public void ActivateNextTarget()
		{
			// Returns without changes when no targets remain, so the callback after the last
			// target leaves the crosshair hidden.
			if (_targets.IsNullOrEmptyList())
				return;

			_crosshair.gameObject.SetActive(true);
			_crosshair.Target = _targets.Dequeue();
			_crosshair.Target.StartImagesContainer.gameObject.SetActive(true);
		}
		
		private void SetupBackgroundEffect()
		{
			var delay = 0f;
			for (var i = 0; i < _effectBackgroundContainer.Length; i++)
			{
				var effectContainer = _effectBackgroundContainer[i];

				TweenContainer(effectContainer, delay);
				// Delays spread the containers evenly across one tween length; with length 0.5 and
				// three containers they start at 0, about 0.167 and about 0.333.
				delay += _effectTweenLength / _effectBackgroundContainer.Length;
			}
		}

		private void TweenContainer(RectTransform effectContainer, float delay)
		{
			// AutoKill is off so both tweens survive completion and can be restarted for the next
			// loop.
			var containerTween =
				HOTween.To(
					effectContainer,
					_effectTweenLength,
					new TweenParms()
						.Prop("localScale", _effectScaleTo)
						.Ease(EaseType.Linear)
						.Delay(delay)
						.AutoKill(false));

			// The scale tween is passed as the completion parameter so the handler can reach both
			// tweens of this container.
			var alphaTween =
				HOTween.To(
					effectContainer.GetComponent<CanvasGroup>(),
					_effectTweenLength,
					new TweenParms()
						.Prop("alpha", _effectAlphaTo)
						.Ease(EaseType.Linear)
						.Delay(delay)
						.AutoKill(false)
						.OnComplete(ResetEffectAndTriggerAgain, containerTween));

			_tweens.Add(containerTween);
			_tweens.Add(alphaTween);

			tweenEffectRunOnceForContainers[effectContainer] = false;
		}

		private void ResetEffectAndTriggerAgain(TweenEvent tweenEvent)
		{
			Tweener containerTween = (Tweener)((object[])tweenEvent.parms)[0];
			IHOTweenComponent alphaTween = tweenEvent.tween;

			RectTransform effectContainer = containerTween.target as RectTransform;
			// Moves the container to the first sibling position so it draws behind its siblings
			// before the next loop.
			effectContainer.SetAsFirstSibling();

			// A container that started with a delay is rebuilt once with zero delay, so later
			// loops run back to back instead of waiting again. Containers with no delay, or
			// already rebuilt, just restart both tweens.
			if (containerTween.delay > 0 && !tweenEffectRunOnceForContainers[effectContainer])
			{
				// Finds the alpha tween, the one targeting this container's CanvasGroup, and
				// discards it together with the scale tween before recreating both.
				var index = _tweens.FindIndex(t => t.target.Equals(effectContainer.GetComponent<CanvasGroup>()));

				_tweens[index].Rewind();
				_tweens[index].Kill();
				_tweens.RemoveAt(index);

				containerTween.Rewind();
				_tweens.Remove(containerTween);
				containerTween.Kill();

				tweenEffectRunOnceForContainers[effectContainer] = true;
				TweenContainer(effectContainer, 0f);
			}
			else
			{
				containerTween.Restart();
				alphaTween.Restart();
			}
		}

		private void CompletePuzzle()
		{
			TimingPuzzleCompletedSignal.Dispatch();
		}
	}
}
