/*
 * Plays the end-of-round reward reveal. Play fills as many reward slots as there are both slots
 * and rewards, then starts a coroutine that plays this object's clip, optionally the first slot's
 * image and label clips, then each slot's own animation as a Job given _delay times its index, and
 * finally the clip again. It waits until no job is running or skipping begins; SkipAnimation sets
 * the skip flag read by every clip routine, zeroes the delay, skips each active slot and calls
 * start on each job. Per-slot start and end events reach the caller through the stored callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EndRoundRewardAnimation : MonoBehaviour
{
    [SerializeField]
    private List<RandomRewardImage> _extraRewards;

    [SerializeField]
    private float _delay;

    List<Job> _jobs = new List<Job>();

    private bool _skipAnimations;

    /// <summary>
    /// Kept in fields so the per-slot forwarders below can reach them; each Play replaces them.
    /// </summary>
    private Action<int> _animationStartCallback;

    private Action<LabelSprite> _animationEndCallback;

    private void Awake()
    {
        // All slots start hidden; Play shows only the ones it fills.
        for (int i = 0; i < _extraRewards.Count; i++)
        {
            _extraRewards[i].gameObject.SetActive(false);
        }
    }

    public void AddRewardImage(RandomRewardImage image)
    {
        _extraRewards.Add(image);
    }

    IEnumerator AnimationRoutine(int rewards, bool showRewardFirst, Action<int> startCallback = null, Action<LabelSprite> endCallback = null)
    {
        _animationStartCallback = startCallback;
        _animationEndCallback = endCallback;

        AnimationClip clip = null;
        if (animation != null)
        {
            // More than one reward uses the RandomTwoRewardsSlot clip, otherwise the default clip.
            clip = rewards > 1 ? animation.GetClip("RandomTwoRewardsSlot") : animation.clip;
            yield return StartCoroutine(
                animation.PlayAnimationRoutine(clip, true, () => _skipAnimations));
        }

        if (showRewardFirst)
        {
            // When showRewardFirst is set, the first slot's image clip and then its label clip
            // play before any slot animation starts.
            yield return
                StartCoroutine(
                    _extraRewards[0]
                        .target.Image.animation.PlayAnimationRoutine(
                            _extraRewards[0].target.Image.animation.clip,
                            true,
                            () => _skipAnimations));

            yield return
                StartCoroutine(
                    _extraRewards[0]
                        .target.Label.animation.PlayAnimationRoutine(
                            _extraRewards[0].target.Label.animation.clip,
                            true,
                            () => _skipAnimations));
        }

        for (int i = 0; i < rewards; i++)
        {
            // Example: _delay 0.5 gives slots 0, 1 and 2 the values 0, 0.5 and 1 passed to
            // Job.make.
            _jobs.Add(
                Job.make(
                    _extraRewards[i].Animate(
                        i,
                        !showRewardFirst,
                        StartedRewardAnimation,
                        FinishedRewardAnimation),
                    _extraRewards[i],
                    true,
                    _delay * i));
        }

        // Wait for all of them to finish
        while (!_skipAnimations && _jobs.Any(j => j != null && j.running))
        {
            yield return null;
        }

        if (animation != null)
        {
            // Play END animation while rewards fly
            yield return
                StartCoroutine(
                    animation.PlayAnimationRoutine(
                        clip,
                        false,
                        () => _skipAnimations));
        }
    }

    public Coroutine Play(List<KeyValuePair<LabelSprite, Sprite>> rewards, bool showRewardFirst = false, Action<int> startCallback = null, Action<LabelSprite> endCallback = null)
    {
        int i;
        // Example: three slots and five rewards fill three slots, and i ends at 3, the count
        // passed to the routine.
        for (i = 0; i < _extraRewards.Count && i < rewards.Count; i++)
        {
            _extraRewards[i].gameObject.SetActive(true);
            // A null sprite keeps the slot's current one.
            _extraRewards[i].image.sprite = rewards[i].Value ?? _extraRewards[i].image.sprite;
            _extraRewards[i].target = rewards[i].Key;
        }

        if (_skipAnimations)
        {
            // If skipping was already requested, skip again so the slots just shown are skipped
            // too.
            SkipAnimation();
        }

        return StartCoroutine(AnimationRoutine(i, showRewardFirst, startCallback, endCallback));
    }

    public void SkipAnimation()
    {
        _skipAnimations = true;
        _delay = 0;

        foreach (RandomRewardImage randomRewardImage in _extraRewards.Where(rr => rr.gameObject.activeSelf))
        {
            randomRewardImage.SkipAnimation();
        }

        foreach (Job job in _jobs)
        {
            job.start();
        }
    }

    private void StartedRewardAnimation(int index)
    {
        if (_animationStartCallback != null)
        {
            _animationStartCallback(index);
        }
    }

    private void FinishedRewardAnimation(int index)
    {
        if (_animationEndCallback != null)
        {
            // Maps the slot index back to the LabelSprite it was given in Play.
            _animationEndCallback(_extraRewards[index].target);
        }
    }
}
