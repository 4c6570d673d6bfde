/*
 * Shakes a dialogue scene for duration seconds: the background jitters around its start position
 * each frame, and each active character view, front and back, swings horizontally through HOTween
 * yoyo loops before snapping back to where it began.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using Alsanor.HiddenGame.Views.Dialogues;

public class DialogueShakeAnimation : MonoBehaviour {

    [SerializeField]
    private Transform _background;
    [SerializeField]
    private CharacterGroupView _characterGroupView;
    [SerializeField]
    private float duration = 2f;
    [SerializeField]
    private float rangeBackground = 2f;
    [SerializeField]
    private float speedBackground = 0.4f;

    [SerializeField]
    private int characterSpeed = 15;
    [SerializeField]
    private float rangeCharacter = 200;

    /// <summary>
    /// Background start position, saved at each Play and restored when the shake ends.
    /// </summary>
    private Vector3 posBackground;

    public void Play()
    {
        StartCoroutine(AnimationRoutine());
    }

    private IEnumerator AnimationRoutine()
    {
        posBackground = _background.transform.position;

        foreach (var view in _characterGroupView.characterViews)
        {
            if (view.gameObject.activeInHierarchy)
            {
                AlsanorDebug.Log("view.name: " + view.name);
                // Each character gets its own random swing between 0 and rangeCharacter.
                TweenCharacterView(view, rangeCharacter * Random.value);
            }
        }
        foreach (var view in _characterGroupView.characterViewsBack)
        {
            if (view.gameObject.activeInHierarchy)
            {
                TweenCharacterView(view, rangeCharacter * Random.value);
            }
        }

        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            // Each frame picks a random target within rangeBackground of the start and moves at
            // most speedBackground toward it, so the jitter stays bounded and smooth.
            Vector3 pos = Random.insideUnitCircle * rangeBackground;
            pos += posBackground;
            Vector3 movement = pos - _background.transform.position;
            if (movement.magnitude > speedBackground)
            {
                movement = movement.normalized * speedBackground;
            }
            _background.transform.position += movement;
            yield return 0;
        }

        _background.transform.position = posBackground;
    }

    private void TweenCharacterView(CharacterView view, float range)
    {
        var rect = view.transform.parent.GetComponent<RectTransform>();
        var posCharacter = rect.anchoredPosition;
        // The view is pushed right by range and then tweened from range left of its start, so it
        // swings around the original position.
        rect.anchoredPosition += range * Vector2.right;
        // characterSpeed yoyo loops share the duration. Example: duration 2 and speed 15 give
        // about 0.144 s per leg, close to 2.2 s in all.
        HOTween.From(rect, duration / characterSpeed + .011f, new TweenParms()
            .Prop("anchoredPosition", posCharacter - range * Vector2.right)
            .Loops(characterSpeed, LoopType.Yoyo)
                .OnComplete(() => HandleTweenCompleted(rect, posCharacter))
        );
    }

    private void HandleTweenCompleted(RectTransform view, Vector2 pos)
    {
        AlsanorDebug.Log("complete " + view.name + " " + pos);
        // Puts the view back exactly where it started once the loops end.
        view.anchoredPosition = pos;
    }
}
