/*
 * Plays the feedback when a hidden object or clue is picked up. Setup places the effect at the
 * item's screen position and picks normal or super particles. It then shows either the multiplier
 * and score labels or, for a clue, the clue label and pickup clip. AnimationPopupRoutine depends
 * on Setup having picked the particles; it plays them with sped-up clips and scales the image each
 * frame. AnimationTweenRoutine moves the image to the list label, plays the label jump and
 * deactivates the object. Release cuts the current wait short through the shared _released flag,
 * which each routine resets.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.HOGame.Layout;

[RequireComponent(typeof(Animation))]
public class HOItemFoundAnimation : MonoBehaviour
{
	/// <summary>
	/// Divides the tween duration and multiplies clip speeds; at 2, a 0.5-second tween takes 0.25
	/// seconds.
	/// </summary>
	public float animationSpeedModifier = 2.0f;
	public float tweenDuration = 0.5f;
	
	private const string ANIMATION_LABEL_JUMP = "ObjectLabelJump";
	private const string ANIMATION_LABEL_FADE_OUT = "ObjectLabelFadeOut";
	private const string ANIMATION_PICK_UP_CLUE = "PickupClue";
	
	public Text labelMultiplier;
	public Text labelScore;
    public Text labelClueFound;
    public Image image;
	public ParticleSystem normalParticles;
    public ParticleSystem superParticles;

    public float ImageAnimationScale;

	private ParticleSystem _currentParticles;
	
	private bool _released = false;
	
	private Animation animationLabel;
	private Tweener tween;
	
	void Start()
	{
		GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
	}
	
	public IEnumerator AnimationPopupRoutine(HOItemFoundAnimationInfo info)
	{
		// particles
		_currentParticles.Play(true);
		
		// animation
		image.gameObject.SetActive(true);
		animation.Play();
		ChangeAnimationSpeed(animation, animationSpeedModifier);
		
		// The label's parent Animation is stored so IsPlaying can check it later.
		animationLabel = info.label.transform.parent.animation;
		animationLabel.GetComponentInChildren<Text>().color = Color.white;
		animationLabel.Play(ANIMATION_LABEL_FADE_OUT);
		ChangeAnimationSpeed(animationLabel, animationSpeedModifier);
		
		// Scale is reapplied every frame as ImageAnimationScale times the info's scale factor; for
		// example, 1.5 and 0.8 give 1.2. The loop ends when the clip stops or Release is called,
		// and the flag is then cleared so it does not cut the next routine short.
		while(animation.isPlaying && !_released)
		{   
			image.rectTransform.localScale = Vector3.one * ImageAnimationScale * info.scaleFactor;
			yield return null;
		}
		_released = false;
	}

	private void ChangeAnimationSpeed(Animation animationToChange, float speed)
	{
		foreach(AnimationState state in animationToChange)
		{
			state.speed = speed;
		}
	}
	
	public IEnumerator AnimationTweenRoutine(HOItemFoundAnimationInfo info)
	{
		//tween
		tween = HOTween.To(image.transform, tweenDuration / animationSpeedModifier, new TweenParms().Prop("position", info.label.transform.position));
		while(!tween.isComplete)
		{
			yield return null;
		}
		tween = null;
		image.gameObject.SetActive(false);
		
		//animation
		animationLabel = info.label.transform.parent.animation;
		// The jump plays only if the label still shows this item's text or is empty. Otherwise no
		// jump plays and both wait loops exit at once.
		if(info.label.GetComponent<Text>().text == info.labelText || info.label.GetComponent<Text>().text == string.Empty)
		{
			animationLabel.Play(ANIMATION_LABEL_JUMP);
			ChangeAnimationSpeed(animationLabel, animationSpeedModifier);
		}
		
		// The first wait can be cut short by Release, after which the flag is cleared. The second
		// wait still lets the jump finish before StopAnimation hides the object.
		while(animationLabel.IsPlaying(ANIMATION_LABEL_JUMP) && !_released)
		{
			yield return null;
		}
		_released = false;
		while(animationLabel.IsPlaying(ANIMATION_LABEL_JUMP))
		{
			yield return null;
		}
		
		StopAnimation();
	}

	public bool IsPlaying()
	{
		// Busy while the label clip plays or the tween is still moving.
		return animationLabel.isPlaying || (tween != null && !tween.isComplete);
	}

	private void StopAnimation()
	{
		if(tween != null)
		{
			// Completing a leftover tween snaps it to its end before the object is deactivated.
			tween.Complete();
		}
		_released = false;
		gameObject.SetActive(false);
	}
	
	public void Setup(HOItemFoundAnimationInfo info)
	{	
    	// Resets the transform each time, since StopAnimation only deactivates the object.
    	transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;

		gameObject.SetActive(true);
		
		normalParticles.gameObject.SetActive(false);
		superParticles.gameObject.SetActive(false);
		_currentParticles = info.isSuperHint ? superParticles : normalParticles;
		_currentParticles.gameObject.SetActive(true);
		
		var rt = GetComponent<RectTransform>();
		var pos = info.spritePosition;
		// Keeps the effect's own depth, taking only x and y from the sprite position.
		pos.z = rt.position.z;
		rt.position = pos;

		// A null clue means a normal item, and the labels read "x3" and "+150" for multiplier 3
		// and 150 points. A clue swaps in the PickupClue clip and shows the clue label instead.
		if(info.clue == null)
		{
		    labelMultiplier.text = "x" + info.multiplier;
		    labelScore.text = "+" + info.points;
		    ShowMultiplier(true);
		}
		else
		{
		    animation.clip = animation.GetClip(ANIMATION_PICK_UP_CLUE);
		    ShowMultiplier(false);
		}
		
		
		image.sprite = info.sprite;
		// Native size, then a zero anchored position, puts the sprite at its true size on its
		// anchor point.
		image.SetNativeSize();
		
		image.rectTransform.anchoredPosition = Vector2.zero; 
	}

	private void ShowMultiplier(bool show)
	{
		labelClueFound.gameObject.SetActive(!show);
		labelMultiplier.gameObject.SetActive(show);
		labelScore.gameObject.SetActive(show);
	}
	
	public void Release()
	{
		_released = true;
	}
}

/// <summary>
/// Carries one pickup's data. The constructor leaves sprite, label, sprite position and the super
/// flag at null, zero or false.
/// </summary>
public struct HOItemFoundAnimationInfo
{
	public string labelText;
	public int points;
	public int multiplier;
	public HOContainer ho;
	public Sprite sprite;
	public Vector3 spritePosition;
	public GameObject label;
    public Alsanor.HiddenGame.Model.Player.Setting.Clue clue;
    public bool isSuperHint;
    public float scaleFactor;

    public HOItemFoundAnimationInfo(string labelText, 
                                    int points, 
                                    int multiplier, 
                                    HOContainer ho, 
                                    Alsanor.HiddenGame.Model.Player.Setting.Clue clue, 
                                    float scaleFactor)
    {
        this.labelText = labelText;
        this.points = points;
        this.multiplier = multiplier;
        this.ho = ho;
        this.sprite = null;
        this.label = null;
        this.clue = clue;
        this.spritePosition = Vector3.zero;
        this.isSuperHint = false;
        this.scaleFactor = scaleFactor;
    }
}
