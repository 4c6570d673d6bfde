/*
 * Places dialogue speakers into two pools of pre-placed CharacterView slots, one front-facing and
 * one back-facing, and moves them in and out with HOTween. For each line, SetSpeakers starts a
 * coroutine that first slides out every visible view whose name matches no incoming speaker id. It
 * waits for that tween, resets all views, then gives each speaker a slot and calls the supplied
 * callback. Views are matched to speakers by GameObject name, which CharacterView.SetCharacter
 * sets to the speaker id and the reset sets back to the type name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Dialogues;

public class CharacterGroupView : MonoBehaviour
{
	public List<CharacterView> characterViews;
	public List<CharacterView> characterViewsBack;
	/// <summary>
	/// Raised once for each view that slides out, and the next action once for each new speaker, so
	/// the owner can play a sound per movement.
	/// </summary>
	public Action OnMovedCharacterOut;
	public Action OnMovedCharacterIn;

	[SerializeField] private float _animationLength = 0.5f;

	#region Unity

	private void Awake()
	{
		ResetAllCharacterViews();
	}

	#endregion

	public void SetSpeakers(Speaker[] speakers, CharacterData[] characterDatas, bool isBundledEpisode, bool[] needsAnimation, Action onDialogueStart)
	{
		StartCoroutine(SetCharacterViews(speakers,
		                                 characterDatas,
		                                 isBundledEpisode,
		                                 needsAnimation,
		                                 onDialogueStart));
	}

	#region Character Views

	private IEnumerator SetCharacterViews(Speaker[] speakers, CharacterData[] characterDatas, bool isBundled, bool[] needsAnimation, Action onDialogueStart)
	{
		// Slots 0 and 1 are the left side and slots 2 onward the right; these counts decide
		// whether a side's speaker moves to a single-speaker view.
		int left = speakers.Take(2).Where(s => s != null).Count();
		int right = speakers.Skip(2).Where(s => s != null).Count();

		// Because of ||, the back-facing list is checked only when no front-facing view moved out.
		bool viewMoved = CheckAndMoveOutCharacterViews(speakers);
		if (viewMoved) {
			// Waits for the slide-out to finish before the reset below snaps every view back to
			// its start position.
			yield return new WaitForSeconds(_animationLength);
		}

		ResetAllCharacterViews();

		float mainCharacterScaleFactor = AssetFormats.GetCharacterAssetScaleFactor(true);
		float episodeCharacterScaleFactor = AssetFormats.GetCharacterAssetScaleFactor(isBundled);

		for (int i = 0; i < speakers.Length; i++) {
			if (speakers[i] != null) {
				int position = i;
				// A side with fewer than two speakers puts its speaker into view 4 (left) or 5
				// (right) instead; speakers [A, null, B, C] give left 1 and right 2, so A uses
				// view 4 while B and C keep views 2 and 3, and each list therefore needs at least
				// six views.
				if (i < 2 && left < 2
					|| i >= 2 && right < 2) {
						position = i < 2 ? 4 : 5;
					}
				float scaleFactor = GameConstants.IsMainCharacter(speakers[i].Id) ? mainCharacterScaleFactor : episodeCharacterScaleFactor;
				SetCharacterPosition(position, speakers[i], characterDatas[i], scaleFactor, needsAnimation[i]);
			}
		}
		
		// When nothing moved out, the coroutine has not yielded, so this runs within the
		// SetSpeakers call; otherwise it runs after the wait.
		onDialogueStart();
	}

	private bool CheckAndMoveOutCharacterViews(Speaker[] newSpeakers)
	{
		return CheckAndMoveCharacterViews(characterViews, newSpeakers) || CheckAndMoveCharacterViews(characterViewsBack, newSpeakers);
	}

	private bool CheckAndMoveCharacterViews(List<CharacterView> views, Speaker[] nextSpeakers)
	{
		bool didMoveOut = false;
		for (int i = 0; i < views.Count; i++) {
			CharacterView characterView = views[i];
			if (characterView.gameObject.activeSelf) {
				// Compares the speaker id with the view's name exactly, so the comparison is
				// case-sensitive.
				Speaker currentSpeaker = Array.Find(nextSpeakers, speaker => speaker != null && speaker.Id == characterView.name);
				if (currentSpeaker == null) {
					MoveCharacterViewOut(characterView);
					didMoveOut = true;
				}
			}
		}
		return didMoveOut;
	}

	private void MoveCharacterViewOut(CharacterView viewToMove)
	{
		// Slides toward the side its parent sits on, ending at an anchored x of -1000 or 1000.
		Vector2 direction = viewToMove.transform.parent.localPosition.x < 0 ? -Vector2.right : Vector2.right;
		Vector2 targetPosition = direction * 1000;
		HOTween.To(viewToMove.RectTransform, _animationLength, new TweenParms().Prop("anchoredPosition", targetPosition));
		
		if (OnMovedCharacterOut != null) {
			OnMovedCharacterOut();
		}
	}

	private void ResetAllCharacterViews()
	{
		characterViews.ForEach(cv => ResetCharacterView(cv));
		characterViewsBack.ForEach(cv => ResetCharacterView(cv));
	}

	void ResetCharacterView(CharacterView cv)
	{
		// Skips views whose RectTransform has not been cached yet, since their start position is
		// unknown.
		if (cv != null && cv.RectTransform) {
			cv.RectTransform.anchoredPosition = cv.StartPosition;
			cv.name = typeof(CharacterView).Name;
			cv.gameObject.SetActive(false);
		}
	}

	public float GetSpeakerXPosition(string speakerId)
	{
		// Matches names case-insensitively across both lists and adds the parent's anchored x to
		// the view's start x.
		CharacterView cv = characterViews.Union(characterViewsBack).FirstOrDefault(cv1 => cv1.name.EqualsIgnoreCase(speakerId));
		return cv.StartPosition.x + cv.transform.parent.GetComponent<RectTransform>().anchoredPosition.x;
	}

	void SetCharacterPosition(int position, Speaker speaker, CharacterData characterData, float scaleFactor, bool isNew)
	{
		List<CharacterView> cvs = GetCharacterViews(speaker.showBack);
		CharacterView cv = cvs[position];
		cv.gameObject.SetActive(true);
		
		// Only front-facing newcomers slide in, moving from ±1000 to their start position over one
		// second; back-facing ones appear in place but still raise OnMovedCharacterIn.
		if (isNew) {
			if (!speaker.showBack) {
				Vector3 direction = cv.transform.parent.localPosition.x < 0 ? Vector3.left : Vector3.right;
				cv.RectTransform.anchoredPosition = direction * 1000;
				
				HOTween.To(cv.RectTransform, 1f, new TweenParms().Prop("anchoredPosition", cv.StartPosition));
			}
			
			if (OnMovedCharacterIn != null) {
				OnMovedCharacterIn();
			}
		}

		cv.SetCharacter(speaker, characterData, scaleFactor);
	}

	private List<CharacterView> GetCharacterViews(bool back)
	{
		return back ? characterViewsBack : characterViews;
	}
	#endregion
}
