/*
 * Flies a reward image onto its target LabelSprite. Animate reparents the image beside the target,
 * records the position and size differences, and plays its legacy clip. While that runs, Update
 * interpolates toward the target. SkipAnimation sets a flag that the play routines poll, and
 * callbacks that have not yet run are then left out. target must be set before Animate.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class RandomRewardImage : MonoBehaviour
{

	[NonSerialized] public LabelSprite target;

	public Image image;
	public CanvasGroup canvasGroup;

	private Vector3 startPos;
	private Vector3 targetPos;
	private Vector3 delta;

	private Vector2 startSize;
	private Vector2 deltaSize;

	[HideInInspector] public Vector3 normalizedMovingPosition = Vector3.zero;
	private bool _playAnimation;
	private bool _skipAnimations;

	private void Update()
	{
		if ( _playAnimation )
		{
			// Each axis is scaled separately; for example, (0.5, 1, 0) moves halfway in x, all the
			// way in y, and not at all in z.
			transform.localPosition = startPos + new Vector3( delta.x * normalizedMovingPosition.x, delta.y * normalizedMovingPosition.y, delta.z * normalizedMovingPosition.z );
			// Size follows the clip's normalized time linearly; at 0.25 it is the start size plus
			// a quarter of the difference.
			image.rectTransform.sizeDelta = startSize + deltaSize * animation[ animation.clip.name ].normalizedTime;
		}
	}

	public IEnumerator Animate( int rewardNumber, bool showRewardAfter = false, Action<int> startCallback = null, Action<int> endCallback = null )
	{
		// Reparenting first puts both localPositions in the same parent space, so delta is the
		// real offset to the target.
		GetComponent<RectTransform>().SetParent( target.Image.rectTransform.parent );

		startPos = image.transform.localPosition;
		targetPos = target.Image.transform.localPosition;
		delta = targetPos - startPos;

		startSize = image.rectTransform.sizeDelta;
		deltaSize = target.Image.rectTransform.sizeDelta - startSize;

		_playAnimation = true;

		if ( startCallback != null && !_skipAnimations)
			startCallback( rewardNumber );

		yield return StartCoroutine( animation.PlayAnimationRoutine( animation.clip, true, () => _skipAnimations ) );

		// Skipped if a skip was requested during the flight.
		if ( endCallback != null && !_skipAnimations)
			endCallback( rewardNumber );

		// Afterwards, the target image's clip and then its label's clip play in sequence, both
		// honouring the skip flag.
		if ( showRewardAfter )
		{
			yield return StartCoroutine( target.Image.animation.PlayAnimationRoutine( target.Image.animation.clip, true, () => _skipAnimations ) );
			yield return StartCoroutine( target.Label.animation.PlayAnimationRoutine( target.Label.animation.clip, true, () => _skipAnimations ) );
		}
	}

	public void SkipAnimation()
	{
		_skipAnimations = true;
	}
}
