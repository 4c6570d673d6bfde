/*
 * Drives a dialogue scene line by line. The DialogueSceneView reports taps, finished text reveals,
 * option picks and skips, and this mediator moves an index through the Dialogue and hands each
 * line's speakers, clue icon and choice options back to the view. Playback starts only after
 * SetupDialogueViewSignal delivers the dialogue, its character data, the background sprites and an
 * optional hidden-object scene view, and taps are wired only once a context whose main view is the
 * dialogue scene has started. Two flags gate OnTapped: while text is revealing, a tap completes
 * it, and while options are shown, taps are ignored until one is chosen. DialogueCompletedSignal
 * fires only after the characters have moved out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.HOScene;

namespace Alsanor.HiddenGame.Views.Dialogues
{
	public class DialogueSceneMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject] public DialogueSceneView View { get; set; }
		[Inject] public Player Player { get; set; }

		[Inject] public SetupDialogueViewSignal SetupDialogueViewSignal { get; set; }
		[Inject] public AddDialogueChoiceSignal AddDialogueChoiceSignal { get; set; }
		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)] public GameObject ContextView { get; set; }
		[Inject] public DialogueCompletedSignal DialogueCompletedSignal { get; set; }
		[Inject] public PlaySFXSignal PlaySFXSignal { get; set; }
		[Inject] public GameSettings GameSettings { get; set; }
		[Inject] public TrackFunnelSignal TrackFunnelSignal { get; set; }
		[Inject] public GameState GameState { get; set; }
		[Inject] public ContextStartedSignal ContextStartedSignal { get; set; }

		Dialogue _dialogue;
		/// <summary>
		/// SetupDialogueView replaces this whole dictionary with the caller's, so speaker lookups
		/// then follow that dictionary's comparer rather than this case-insensitive one.
		/// </summary>
		Dictionary<string, CharacterData> _speakerDataDict = new Dictionary<string, CharacterData>(StringComparer.OrdinalIgnoreCase);
		bool _showingOptions;
		bool _revealingText;
		Camera[] _sceneViewCams = new Camera[0];
		int _index = -1;

		private DialogueLine CurrentLine
		{
			get { return _dialogue.Lines[_index]; }
		}

		public override void OnRegister()
		{
			View.Init();
			View.OptionsSignal.AddListener(HandleOptionSelected);
			View.FinishedTextRevealSignal.AddListener(HandleFinishedTextRevealing);
			View.SkippedSignal.AddListener(HandleSkip);
			View.OnMovedCharacterOut += HandleMovedCharacterOut;
			View.OnMovedCharacterIn += HandleMovedCharacterIn;
			View.ToggleSkipButton = GameSettings.DebugUnlocked;

			// Stays hidden until SetupDialogueView delivers a dialogue, and StartDialogue then
			// activates it.
			View.gameObject.SetActive(false);

			SetupDialogueViewSignal.AddListener(SetupDialogueView);
			ContextStartedSignal.AddListener(HandleContextStarted);
		}

		void HandleContextStarted(HiddenBaseContext context)
		{
			if(context.MainView == MainView.DialogueScene) {
				View.ScreenTappedSignal.AddListener(OnTapped);
			}
		}

		public override void OnRemove()
		{
			View.OnMovedCharacterOut -= HandleMovedCharacterOut;
			View.OnMovedCharacterIn -= HandleMovedCharacterIn;
			SetupDialogueViewSignal.RemoveListener(SetupDialogueView);
			ContextStartedSignal.RemoveListener(HandleContextStarted);
			base.OnRemove();
		}

		private void SetupDialogueView(Dialogue dialogue, Dictionary<string, CharacterData> characters, List<LayerSprite> backgroundSprites, HOSceneView hoSceneView)
		{
			// One-shot listener, so later dispatches of the setup signal are ignored by this
			// mediator.
			SetupDialogueViewSignal.RemoveListener(SetupDialogueView);
			_dialogue = dialogue;
			_speakerDataDict = characters;

			SetBackground(backgroundSprites);
			SetupCamerasForHOScene(hoSceneView);
			StartDialogue();
		}

		void SetBackground(List<LayerSprite> backgroundSprites)
		{
			View.SetSceneBackground(backgroundSprites);
		}

		void SetupCamerasForHOScene(HOSceneView hoSceneView)
		{
			if(hoSceneView != null) {
				hoSceneView.gameObject.SetActive(true);
				// Inactive cameras are included, and the first one supplies the size and vertical
				// position the background camera copies, so the scene view needs at least one
				// camera.
				_sceneViewCams = hoSceneView.GetComponentsInChildren<Camera>(true);
				// Halving orthographicSize halves the visible height, so the scene appears at
				// twice the size behind the dialogue.
				View._backgroundCam.orthographicSize = _sceneViewCams[0].orthographicSize / 2;
				// The scene's own cameras are switched off once their settings have been copied.
				SwitchSceneViewCameras(false);
			}
		}

		void SwitchSceneViewCameras(bool isActive)
		{
			if(_sceneViewCams == null || _sceneViewCams.Length == 0) {
				return;
			}
			foreach(var cam in _sceneViewCams) {
				cam.gameObject.SetActive(isActive);
			}
			// Aligns the background camera vertically with the parent of the first scene camera
			// while keeping its own x.
			View._backgroundCam.transform.position = new Vector2(View._backgroundCam.transform.position.x, _sceneViewCams[0].transform.parent.position.y);
			View.SwitchSceneBackground();
		}

		void StartDialogue()
		{
			View.gameObject.SetActive(true);
			View.HideCoverImage();
			OnTapped();
		}

		void HandleOptionSelected(int index)
		{
			// Option picks made while the text is still revealing are dropped.
			if(!_revealingText) {
				_showingOptions = false;
				AddDialogueChoiceSignal.Dispatch(_dialogue.GetOptionFormat(index));
				OnTapped();
			}
		}

		void HandleFinishedTextRevealing()
		{
			_revealingText = false;
		}

		private void HandleSkip()
		{
			FinishDialogue();
		}

		void HandleMovedCharacterOut()
		{
			PlaySFXSignal.Dispatch("char_leave");
		}

		void HandleMovedCharacterIn()
		{
			PlaySFXSignal.Dispatch("char_enter");
		}

		void OnTapped()
		{
			if(_revealingText) {
				View.ForceFinishRevealing();
				return;
			}

			if(_showingOptions) {
				return;
			}

			if(_index >= 0) {
				// Tracks the line being left, numbered from 1: leaving index 2 before
				// TASK_ONE_DONE sends "Dialog01.3".
				FunnelType firstTaskFunnel = GameState.TaskState < TaskState.TASK_ONE_DONE ? FunnelType.Dialog01 : FunnelType.Dialog02;
				TrackFunnelSignal.Dispatch(string.Format("{0}.{1}", firstTaskFunnel, _index + 1), true);
			}
			_index++;
			if(_index < _dialogue.Lines.Count) {
				// displaying option subline, skip to the next
				DialogueLine currentDialogueLine = CurrentLine;
				// A line tied to an option is shown only if "<episode id>.<option>" is among the
				// recorded choices; otherwise the recursive call moves on, and that call also
				// tracks the skipped index as a funnel step.
				if(!String.IsNullOrEmpty(currentDialogueLine.ShowOnlyInCaseOfOption) && !Player.CurrentEpisode.Progress.ChoicesMade.Contains(Player.CurrentEpisode.Id + "." + currentDialogueLine.ShowOnlyInCaseOfOption)) {
					OnTapped();
					return;
				}

				// While this is true, taps are ignored until HandleOptionSelected clears it.
				_showingOptions = (currentDialogueLine.Choice != DialogueLine.ChoiceType.None);
				List<string> dialogueOptions = new List<string>();
				if(_showingOptions) {
					// Option texts come from keys such as "ChoiceType.<choice>.A" and ".B"; a line
					// without a choice passes an empty list.
					dialogueOptions.Add(Localization.GetText(string.Format("{0}.{1}.{2}", typeof(DialogueLine.ChoiceType).Name, currentDialogueLine.Choice, "A")));
					dialogueOptions.Add(Localization.GetText(string.Format("{0}.{1}.{2}", typeof(DialogueLine.ChoiceType).Name, currentDialogueLine.Choice, "B")));
				}
				View.ShowOptions(dialogueOptions);

				Sprite taskSprite = null;
				// The clue is lowercased for the episode's icon dictionary, and if it is not found
				// there, a default task icon is loaded from Resources; an empty clue leaves the
				// sprite null.
				if(!String.IsNullOrEmpty(currentDialogueLine.Clue) && !Player.CurrentEpisode.Data.IconsDictionary.TryGetValue(currentDialogueLine.Clue.ToLower(), out taskSprite)) {
					taskSprite = Resources.Load<Sprite>(DataConstants.GetDefaultTaskIconsPath(currentDialogueLine.Clue.ToLower()));
				}
				View.ShowClue(taskSprite);

				CharacterData[] characterDatas = new CharacterData[currentDialogueLine.Speakers.Length];
				bool[] needsAnimation = new bool[CurrentLine.Speakers.Length];

				if(_index > 0) {
					Speaker[] previousSpeakers = _dialogue.Lines[_index - 1].Speakers;

					for (int i = 0; i < needsAnimation.Length; i++)
					{
						if (CurrentLine.Speakers[i] != null)
						{
							needsAnimation[i] = previousSpeakers[i] == null || previousSpeakers[i].Id != CurrentLine.Speakers[i].Id;

							// Slots 0 and 1 form the left pair, so a change in slot 1 also
							// animates slot 0.
							if (i == 1 && needsAnimation[1] && !needsAnimation[0])
								needsAnimation[0] = true;
							if (i == 3 && !needsAnimation[3] && needsAnimation[2])
								needsAnimation[2] = true;
						}
					}
				}

				for(var i = 0; i < characterDatas.Length; i++) {
					// A speaker missing from the character dictionary leaves a null entry for its
					// slot.
					if(currentDialogueLine.Speakers[i] != null && _speakerDataDict.ContainsKey(currentDialogueLine.Speakers[i].Id)) {
						characterDatas[i] = _speakerDataDict[currentDialogueLine.Speakers[i].Id];
					}
				}

				View.ShowSpeakers(currentDialogueLine.Speakers, currentDialogueLine.ActiveSpeaker, characterDatas, needsAnimation, currentDialogueLine.playEffect, GameConstants.IsBundledEpisode(Player.CurrentEpisodeId));
				View.ShowNextLine(Localization.GetColoredText(_dialogue.GetLineLocaKey(_index)));
				// Stays true until the view raises FinishedTextRevealSignal, so the next tap only
				// completes the reveal.
				_revealingText = true;
			}
			else {
				FinishDialogue();
			}
		}

		void FinishDialogue()
		{
			// On a skip, this scans forward from the current line to the first choice line and
			// records option 0 for it, so a skipped choice still gets a default; after a full
			// playthrough _index already equals Count and nothing is dispatched.
			while(_index < _dialogue.Lines.Count) {
				if(_dialogue.Lines[_index].Choice != DialogueLine.ChoiceType.None) {
					AddDialogueChoiceSignal.Dispatch(_dialogue.GetOptionFormat(0));
					break;
				}
				_index++;
			}
			
			// Taps stop advancing from here, and completion is signalled only when the view's
			// move-out callback runs.
			View.ScreenTappedSignal.RemoveListener(OnTapped);
			View.MoveCharactersOut(() =>
			{
				DialogueCompletedSignal.Dispatch();
			});
		}
	}
}
