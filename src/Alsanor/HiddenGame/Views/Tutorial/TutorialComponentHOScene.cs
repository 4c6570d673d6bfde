/*
 * Runs the hidden-object scene tutorial for the HOItem step. Setup maps each HUD item slot's text
 * to its "_darken" overlay. It hides the hint, timer and pause controls, dims every slot and
 * disables every scene object's collider. Then it singles out one target object: it undims that
 * object's slot, moves the spotlight onto it and re-enables only its collider. ResetTutorialUI
 * undoes this, and it reads the overlay dictionary that only a HOItem setup builds, so that setup
 * has to come first.
 */
using System;
using System.Linq;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Views.HOScene;
using Alsanor.HiddenGame.Views.Puzzle;
using Alsanor.HiddenGame.Constants;
using UnityEngine;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public class TutorialComponentHOScene : BaseTutorialComponent
	{
		private const string ANIMATION_SHOW_ELEMENTS = "ShowElementsAfterTutorial";

		[Inject]
		public HOGameModel HOGameModel {
			get;
			set;
		}

		[Inject]
		public GameSettings GameSettings {
			get;
			set;
		}

		[SerializeField]
		protected RectTransform TutorialSpotLight;
		[SerializeField]
		private HOHudView _hoHudView;
		[SerializeField]
		private HOHintButtonView _hintButtonView;
		[SerializeField]
		private HOHintButtonView _superHintButtonView;		
		[SerializeField]
		private PuzzlePopupView _pauseMenuPanel;
		[SerializeField]
		private GameObject _pauseButton;
		[SerializeField]
		private GameObject _BottomBarTimer;

		private Dictionary<string, GameObject> _darkOverlaysForItemslots;

		public override void SetupTutorialUI (TutorialStep tutorialType)
		{
			if(tutorialType == TutorialStep.HOItem) {
                // Keys are the slot texts, so two slots with the same text make ToDictionary
                // throw. The overlay is the "_darken" child found under each slot's parent.
                _darkOverlaysForItemslots = _hoHudView._itemSlots.ToDictionary(itemSlot => itemSlot.text, itemSlot => itemSlot.transform.parent.FindChild("_darken").gameObject);
				TurnOffUIForTutorial ();
				ShowHOItem ();
                _superHintButtonView.gameObject.SetActive(false);
				// The quit button is shown only when debug is unlocked.
				_pauseMenuPanel.ToggleQuitButton(GameSettings.DebugUnlocked);
			}
		}

		private void ToggleHudUI (bool status)
		{
			if (status) {
				// Runs the show-elements clip backwards, starting from its last frame.
				animation [ANIMATION_SHOW_ELEMENTS].normalizedTime = 1;
				animation [ANIMATION_SHOW_ELEMENTS].speed = -1;
				animation.Play (ANIMATION_SHOW_ELEMENTS);
			} else {
				animation.Stop ();
			}

            _hintButtonView.gameObject.SetActive(status);
			// With debug unlocked, the pause button stays visible even while the HUD is hidden.
			_pauseButton.SetActive (status || GameSettings.DebugUnlocked);
			_BottomBarTimer.SetActive (status);

			// Overlays are the inverse of the HUD: shown while it is hidden, hidden while it is
			// shown.
			foreach(var darkOverlay in _darkOverlaysForItemslots.Values) {
				darkOverlay.SetActive(!status);
			}
		}
		
		private void ToggleHOScene(bool status)
		{
			foreach (var activeObject in HOGameModel.ActiveObjects) {
				// ActiveObjects can hold null entries, which are skipped.
				if (activeObject != null) {
					activeObject.Collider.enabled = status;
				}
			}
		}

		private void ShowHOItem ()
		{
			// Prefers an object with id koala or redrose. FindIndex gives -1 when neither is
			// present, and then a random active object is used.
			var targetItem = Array.FindIndex (HOGameModel.ActiveObjects, hoc => hoc != null && (hoc.Id == "koala" || hoc.Id == "redrose"));
			HOContainer hoContainer;
			if (targetItem != -1) {
				hoContainer = HOGameModel.ActiveObjects [targetItem];
			} else {
				hoContainer = HOGameModel.ActiveObjects.RandomElement ();
			}

			// Slots are keyed by their displayed text, so the item's localized name (scene
			// CompleteId + "." + item id) picks out its slot.
			string itemKey = Localization.GetText (HOGameModel.Scene.CompleteId + "." + HOConstants.GetItemId (hoContainer));

			foreach (var darkOverlay in _darkOverlaysForItemslots) {
				if(darkOverlay.Key == itemKey) {
					darkOverlay.Value.SetActive (false);
					continue;
				}
			}

			TutorialSpotLight.gameObject.SetActive (true);
			// Moves only x and y onto the collider and keeps the spotlight's own depth.
			TutorialSpotLight.position = new Vector3 (hoContainer.Collider.transform.position.x, hoContainer.Collider.transform.position.y, TutorialSpotLight.position.z);

			// Every collider was just disabled, so this leaves the target as the only tappable
			// object.
			hoContainer.Collider.enabled = true;
		}

		private void TurnOffUIForTutorial ()
		{
			ToggleHudUI (false);
			ToggleHOScene (false);
		}

		public override void ResetTutorialUI ()
		{
			ToggleHudUI (true);
			ToggleHOScene (true);
			ResetTutorialSpotLight ();
		}

		protected void ResetTutorialSpotLight ()
		{
			TutorialSpotLight.gameObject.SetActive (false);
			TutorialSpotLight.anchoredPosition = Vector2.zero;
		}
	}
}
