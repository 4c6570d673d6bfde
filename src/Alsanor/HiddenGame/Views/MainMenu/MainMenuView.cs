/*
 * Holds the main menu's popups and the episode map found among its children, and exposes the map's
 * scene buttons to the mediator. ShowEpisodeMap gives the buttons scene ids and scaled positions
 * from episode data. The animation methods run coroutines on the buttons and dispatch
 * SceneButtonsAnimationCompletedSignal when done. During a status-change coroutine
 * _animatingSceneStatusChange stays true, which the mediator reads to block the back button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Data;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class MainMenuView : BaseView
	{
		[SerializeField]
		RectTransform _episodeMapContainer;

		[SerializeField]
		GenericPopupView _popupSceneLocked;

		[SerializeField]
		GenericPopupView _popupQuitGame;

		public Signal SceneButtonsAnimationCompletedSignal = new Signal();

		EpisodeMapView _episodedMap;
		bool _animatingSceneStatusChange;

		public GenericPopupView SceneLockedPopup { get { return _popupSceneLocked; } }

		public GenericPopupView QuitGamePopup { get { return _popupQuitGame; } }

		public EpisodeMapView EpisodeMap
		{
			// Unity's Object bool test treats a null or destroyed map as false, so the child
			// lookup reruns and its result is cached.
			get { return ( _episodedMap == false ) ? ( _episodedMap = GetComponentInChildren<EpisodeMapView>() ) : _episodedMap; }
		}

		public SceneButtonView[] SceneButtons { get { return ( EpisodeMap != null ) ? EpisodeMap.buttons : null; } }

		public SceneButtonView GetSceneButton( Scene scene )
		{
			// Returns null when no button carries the scene's id.
			return SceneButtons.FirstOrDefault( sbv => sbv.SceneId == scene.Id );
		}

		public void ShowSceneProgressAnimation( HOGameModel hoGameModel, System.Action<int> onBadgeGained )
		{
			// First throws InvalidOperationException when no button matches, unlike the
			// FirstOrDefault lookups elsewhere.
			var buttonView = SceneButtons.First( sbv => sbv.SceneId == hoGameModel.Scene.Id );
			StartCoroutine( buttonView.AnimateSceneProgress( hoGameModel, onBadgeGained, () => SendAnimationCompletedSignal() ) );
		}

		public void ShowSceneStatusChangeAnimation( List<Scene> scenesToAnimate )
		{
			StartCoroutine( AnimateSceneStatusChangeAnimation( scenesToAnimate ) );
		}

		public bool IsAnimatingSceneStatusChange()
		{
			return _animatingSceneStatusChange;
		}

		/// <summary>
		/// All status animations start together and the coroutine waits for the longest returned
		/// duration; durations 0.5, 1.2 and 0.8 give a 1.2 s wait. Missing buttons are logged, and
		/// an empty list waits 0 s.
		/// </summary>
		private IEnumerator AnimateSceneStatusChangeAnimation( List<Scene> scenesToAnimate )
		{
			_animatingSceneStatusChange = true;

			float longestAnimationTime = 0f;
			foreach( var scene in scenesToAnimate )
			{
				SceneButtonView buttonView = SceneButtons.FirstOrDefault( sbv => sbv.SceneId == scene.Id );
				if( buttonView != null )
				{
					longestAnimationTime = Mathf.Max( longestAnimationTime, buttonView.AnimateSceneStatus( scene.Progress ) );
				}
				else
				{
					AlsanorDebug.LogWarning( "No SceneButtonView found for " + scene.Id );
				}
			}
			yield return new WaitForSeconds( longestAnimationTime );

			_animatingSceneStatusChange = false;
			SendAnimationCompletedSignal();

		}

		private void SendAnimationCompletedSignal()
		{
			SceneButtonsAnimationCompletedSignal.Dispatch();
		}

		public bool IsActive
		{
			// Reads and toggles the grandparent object, so the view needs at least two ancestors.
			get { return transform.parent.parent.gameObject.activeSelf; }
			set { transform.parent.parent.gameObject.SetActive( value ); }
		}

		public void ShowEpisodeMap( Episode episode, float scaleFactor )
		{
			if( episode.Data == null )
			{
				AlsanorDebug.LogError( string.Format( "EpisodeData for Episode {0} null!", episode.Id ) );
				return;
			}

			EpisodeMapData episodeMapData = episode.Data.EpisodeMapData;

			// Stops at the shorter of buttons and positions; index 0 becomes "scene1" at its
			// stored position times scaleFactor, and buttons past that keep their earlier id and
			// position.
			for( int i = 0; i < EpisodeMap.buttons.Length && i < episodeMapData.sceneButtonPositions.Length; ++i )
			{
				SceneButtonView sbv = EpisodeMap.buttons[i];
				sbv.SceneId = string.Format( "scene{0}", ( i + 1 ) );
				sbv.transform.localPosition = episodeMapData.sceneButtonPositions[i] * scaleFactor;
			}

			EpisodeMap.background.sprite = episodeMapData.map;
		}

		public void HighlightScenButtons( IEnumerable<string> scenesToHighlight )
		{
			foreach( var sceneId in scenesToHighlight )
			{
				var buttonView = SceneButtons.FirstOrDefault( b => b.SceneId == sceneId );
				if( buttonView != null )
				{
					buttonView.Highlight();
				}
			}
		}

		public void DisableInput( bool state )
		{
			// With the raycaster off, UI elements on this canvas receive no pointer hits.
			GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = !state;
		}
	}
}
