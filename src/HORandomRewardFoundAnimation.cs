/*
 * Flies a reward icon from where an item was found into a HUD label and drives the label's legacy
 * animation clips. Up to two rewards share the two image slots, and `_foundItems` serves as both
 * the count and the next slot index. Play starts a coroutine that waits for any image tween in
 * progress, resets the slot, positions the icon and runs the main routine. The main routine opens
 * the label, tweens the icon into it, leaves a copy there, closes the label unless another icon
 * has started tweening, then resets and frees the slot.
 */
using UnityEngine;
using System.Collections;
using Alsanor.HiddenGame.Constants;
using HOTween = Holoville.HOTween.HOTween;
using UnityEngine.UI;
using Holoville.HOTween;

public class
    HORandomRewardFoundAnimation : MonoBehaviour
{
    public float tweenDuration = 0.5f;
    public float stayDuration = 1f;
    public Image[] images;
    public ParticleSystem particles;

    /// <summary>
    /// Parent saved in Start; Reset moves the object back under it after a reward is placed in a
    /// label.
    /// </summary>
    private Transform _originalParent;
    private int _foundItems;
    private Sprite[] _originalSprites;
    private bool _tweeningImage = false;
    private Tweener[] _tweens;


    /// <summary>
    /// Caches the two default slot sprites and hides the object; images must hold at least two
    /// entries.
    /// </summary>
    void Start()
    {
        _originalParent = this.transform.parent;

        _originalSprites = new Sprite[2];
        _originalSprites[0] = images[0].sprite;
        _originalSprites[1] = images[1].sprite;
        _tweens = new Tweener[2];

        gameObject.SetActive(false);
    }

    private IEnumerator AnimationRoutine(GameObject label, Image itemImage)
    {
        _tweeningImage = true;
        // Taking a slot: the first reward takes index 0 and raises the count to 1, and a second
        // overlapping reward takes index 1 and raises it to 2.
        _foundItems++;
        animation.Play();
        itemImage.gameObject.SetActive(true);
        if (_foundItems > 1)
        {
            AnimationClip clip = label.animation.GetClip("RandomTwoRewardsSlot");

            // If the label already shows one reward (single-slot clip, forward speed, stopped),
            // the two-reward clip starts from the middle; otherwise it plays in full.
            if(label.animation.clip == label.animation.GetClip("RandomRewardSlot") &&
                label.animation[label.animation.clip.name].speed == 1.0f &&
                !label.animation.isPlaying)
            {
                clip = label.animation.GetClip("RandomTwoRewardsSlotFromMiddle");
            }

            label.animation.clip = clip;
        }
        else
        {
            label.animation.clip = label.animation.GetClip("RandomRewardSlot");
        }
        label.animation.Play();
        // Waits for this object's own animation, not the label's, before the icon moves.
        while (animation.isPlaying)
        {
            yield return null;
        }
        // The tween is stored under the slot just taken, so Reset can complete it if it is still
        // running.
        _tweens[_foundItems-1] = HOTween.To(itemImage.transform, tweenDuration, new TweenParms().Prop("position", label.transform.position));
        while (!_tweens[_foundItems-1].isComplete)
        {
            yield return null;
        }
        Transform parent = label.GetComponentInChildren<Image>().transform;
        transform.parent = parent;
        // A copy of the icon is left under the label's first child Image, and the animated
        // original is later hidden by Reset.
        Image newItemImage = Instantiate(itemImage) as Image;
        newItemImage.transform.SetParent(parent);
        newItemImage.transform.localScale = Vector3.one;
        newItemImage.transform.localPosition = Vector3.zero;
        newItemImage.transform.position = label.transform.position;
        _tweens[_foundItems-1] = null;
        particles.gameObject.SetActive(false);
        // Clearing this flag lets a waiting PlayAnimation start the next reward during the stay
        // time.
        _tweeningImage = false;
        yield return new WaitForSeconds(stayDuration);

        // The label closes only if no other icon started tweening in the meantime; otherwise the
        // next reward keeps it open.
        if (!_tweeningImage)
        {
            if (_foundItems > 1)
            {
                label.animation.clip = label.animation.GetClip("RandomTwoRewardsSlot");
            }

            // Plays the current clip backwards from its end, closing the label.
            label.animation[label.animation.clip.name].speed = -1.0f;
            label.animation[label.animation.clip.name].normalizedTime = 1.0f;
            label.animation.Play();
            while (label.animation.isPlaying)
            {
                yield return null;
            }
        }
        while (_tweeningImage)
        {
            yield return null;
        }
        // _foundItems is decremented after the reset so the next Play reuses the freed slot index.
        Reset(label, _foundItems - 1);
        _foundItems--;
    }

    private void Reset(GameObject label, int index)
    {
        // Finishes a tween still running in this slot before the slot is reused.
        if (_tweens[index] != null)
            _tweens[index].Complete();

        images[index].sprite = _originalSprites[index];
        // Both slot images are hidden, not only the one at index.
        images[0].gameObject.SetActive(false);
        images[1].gameObject.SetActive(false);
        transform.parent = _originalParent;

        // Restores forward speed after a backward close, which AnimationRoutine's middle-start
        // check relies on.
        label.animation[label.animation.clip.name].speed = 1.0f;
    }

    public void Play(HOItemFoundAnimationInfo info, Sprite sprite = null)
    {
        gameObject.SetActive(true);
        StartCoroutine(PlayAnimation(info, sprite));
    }

    private IEnumerator PlayAnimation(HOItemFoundAnimationInfo info, Sprite sprite = null)
    {
        // Waits until no icon is tweening, so two rewards never move at the same time.
        while (_tweeningImage)
        {
            yield return null;
        }
        // Resets the slot about to be taken, which is the current value of _foundItems.
        Reset(info.label, _foundItems);

        gameObject.SetActive(true);

        Vector3 position = info.spritePosition;
        RectTransform rect = GetComponent<RectTransform> ();
        // Keeps this object's own z while moving it to the found sprite's world position.
        position.z = rect.position.z;
        rect.position = position;

        // Each call picks its image slot from _foundItems at this moment.
        Image itemImage = images[_foundItems];
        if (sprite != null)
        {
            itemImage.sprite = sprite;
        }
        else
        {
            itemImage.sprite = _originalSprites[_foundItems];
        }

        itemImage.rectTransform.anchoredPosition = Vector2.zero;
        yield return StartCoroutine(AnimationRoutine(info.label, itemImage));
    }
}
