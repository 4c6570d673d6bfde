/*
 * Animates the end-of-round score and the scene mastery display. Init must run before Unity calls
 * Start, which launches two coroutines side by side. One counts a label up to the last play score,
 * switching a sound callback on and then off. The other fills the mastery bar level by level,
 * swapping in the mastery sprite and playing each icon's animation as a level is passed.
 * SkipAnimations shortens the duration so both coroutines finish almost at once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Util;

public class ScoreAndMasteryAnimator : MonoBehaviour
{
	/// <summary>
	/// Set true by Init and cleared only when the mastery coroutine ends; the score count may still
	/// be running then.
	/// </summary>
	public bool IsAnimating;

	private HOGameModel _hoGameModel;
	private Action<bool> _playScoreSound;
	private float _startedAnimationTime;

	[SerializeField] private Text _totalScoreLabel;
	[SerializeField] private Text _highScoreLabel;
	[SerializeField] private Image[] _masteryIcons;
	[SerializeField] private Sprite _masterySprite;
	[SerializeField] private Text _masteryBarLabel;
	[SerializeField] private Image _masteryProgressBar;

    private bool _isHighScore;

    private bool _skipAnimations;

    public float ScoreAnimationDuration { get; set; }

	/// <summary>
	/// Returns time elapsed since the score count started.
	/// </summary>
	public float ElapsedTime
	{
		get
        {
            return Time.time - _startedAnimationTime;
        }
	}

	public void Init(HOGameModel hoGameModel, Action<bool> playScoreSoundCallback, float animsDuration, bool isHighScore)
	{
        _hoGameModel = hoGameModel;
        // Callbacks are appended, so calling Init twice makes every sound toggle invoke both.
        _playScoreSound += playScoreSoundCallback;
        ScoreAnimationDuration = animsDuration;
        _isHighScore = isHighScore;
        IsAnimating = true;
	}

	private void Start()
	{
		AnimateTotalScore();
	}

	public void AnimateTotalScore()
	{
        // A high score counts up in the high-score label instead of the total-score label.
        StartCoroutine(AnimateScoreLabel(_isHighScore ? _highScoreLabel : _totalScoreLabel, _hoGameModel.LastPlayScore));
		StartCoroutine(AnimateMastery());
	}

	private IEnumerator AnimateScoreLabel(Text label, int score)
    {
		_playScoreSound(true);

		var currentScore = 0;
		_startedAnimationTime = Time.time;
		while (currentScore < score)
		{
			label.text = String.Format("{0:n0}", currentScore);
			// Each frame adds its share of the score, at least 1. For example, a score of 1000, a
			// 2 s duration and 0.02 s frames give 10 per frame, about 100 frames in all.
			currentScore += Mathf.Max(1, (int) (score*Time.deltaTime/ScoreAnimationDuration));
			yield return null;
		}
		label.text = String.Format("{0:n0}", score);

		_playScoreSound(false);
	}

	private IEnumerator AnimateMastery()
	{
		SceneProgress sceneProgress = _hoGameModel.Scene.Progress;
		// Walks from the mastery level held before the round up to the current one; at the maximum
		// level the bar is set directly with no animation.
		for (int i = _hoGameModel.StartingMastery; i <= sceneProgress.Mastery; i++)
		{
			if (i == _hoGameModel.Scene.MaxPossibleMastery)
			{
				 _masteryProgressBar.fillAmount = sceneProgress.ProgressToNextMastery;
			}
			else
			{
				// Levels already passed fill to 1, while the current level stops at its progress
				// toward the next level, for example 0.4.
				float progressBarUpperLimit = i < sceneProgress.Mastery ? 1 : sceneProgress.ProgressToNextMastery;
				while (_masteryProgressBar.fillAmount < progressBarUpperLimit)
				{
					_masteryProgressBar.fillAmount = Mathf.Min(_masteryProgressBar.fillAmount + Time.deltaTime/ScoreAnimationDuration, progressBarUpperLimit);

					yield return null;

					// A full bar means level i was reached, so its icon gets the mastery sprite
					// and plays its animation, which the skip flag can cut short, before the bar
					// empties for the next level.
					if (_masteryProgressBar.fillAmount >= 1)
					{
						_masteryIcons[i].sprite = _masterySprite;
						yield return StartCoroutine(_masteryIcons[i].animation.PlayAnimationRoutine(_masteryIcons[i].animation.GetClip(_masteryIcons[i].animation.clip.name), true, () => _skipAnimations));
						_masteryProgressBar.fillAmount = 0;
						break;
					}
				}
			}
		}

		SetMasteryBarLabel();
		IsAnimating = false;
	}

	private void SetMasteryBarLabel()
	{
		var sceneProgress = _hoGameModel.Scene.Progress;
		if (sceneProgress.Completed)
		{
			_masteryBarLabel.text = Localization.GetText("sceneinfo.labelmaxmastery");
		}
		else if(sceneProgress.MaxPossibleScoreReached)
		{
			_masteryBarLabel.text = Localization.GetText("sceneinfo.labelmasterylocked");
		}
		else
		{
			_masteryBarLabel.text = String.Format(Localization.GetText("sceneinfo.panelprogress.progressscore.labelprogressscore"), sceneProgress.PointsToNextMastery);
		}
	}

    /// <summary>
    /// Raises the flag read by the icon animations and shrinks the duration, so the next frame's
    /// steps cover the whole score and each bar level.
    /// </summary>
    public void SkipAnimations()
    {
        _skipAnimations = true;
        ScoreAnimationDuration = 0.01f;
    }
}
