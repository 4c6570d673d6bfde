/*
 * A scene item bound to its play progress, with values worked out from the episode's tasks and
 * that progress: the maximum mastery, the energy cost, how many hidden objects to find, first or
 * last scene status, and the clues placed in it.
 */
using System;
using System.Linq;
using LitJson;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Progress;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alsanor.HiddenGame.Model.Player.Setting {

	public class Scene : Item, IdBased, EpisodeObject, IItem {

		public Scene() {}

		public Scene(Episode episode) : base(episode) {}

		public Scene(Episode episode, string id) : base(episode, id) {}

		private SceneProgress _progress;
		[JsonIgnore]
		public SceneProgress Progress {
			get {
				// Created on first read, so the getter never returns null.
				if (_progress == null) {
					_progress = new SceneProgress(this);
				}
				return _progress;
			}
			set {
				_progress = value;
				// Points the assigned progress back at this scene; assigning null makes the next
				// read create a new one.
				if (_progress != null) {
					_progress.Scene = this;
				}
				
			}
		}

		[JsonIgnore]
		public UnityEngine.AssetBundle Bundle;
	
		/// <summary>
		/// Parses only the last character, so "scene3" gives 3; an id ending in a non-digit throws.
		/// </summary>
		[JsonIgnore]
		public int Number { get { return int.Parse(Id.Substring(Id.Length-1)); } }

		/// <summary>
		/// The maximum number of mastery points the user can collect in this scene
		/// </summary>
		private int _maxPossibleMastery = -1;
		[JsonIgnore]
		public int MaxPossibleMastery {
			get {
				// A value of -1 means not yet computed. The sum covers the Value of every
				// MasteryLock access to this scene across all tasks, plus 3; locks of 2 and 4 give
				// 9. The result is cached, so later task changes are not picked up.
				if (_maxPossibleMastery == -1) {
					_maxPossibleMastery = 0;
					var sceneAccesses = Episode.Tasks
					                           .SelectMany(t => t.SceneAccesses)
					                           .Where(sa => sa.SceneId == Id);

					foreach (var sceneAccess in sceneAccesses) {
						if (sceneAccess.Type == AccessType.MasteryLock) {
							_maxPossibleMastery += sceneAccess.Value;
						}
					}

					_maxPossibleMastery += 3;
				}
				return _maxPossibleMastery;
			}
		}

		/// <summary>
		/// This scene's energy cost, lower once the mastery is close to the mastery lock
		/// </summary>
		[JsonIgnore]
		public int EnergyCost {
			get {
				// With a mastery lock of 3, mastery 1 pays the normal cost and mastery 2 or more
				// pays the reduced one.
				return Progress.Mastery < (Progress.MasteryLock-1) ? HOConstants.PLAY_SCENE_ENERGY_COST : HOConstants.PLAY_SCENE_ENERGY_COST_AT_MAX_MASTERY;  
			}
		}

		[JsonIgnore]
		protected override string SpriteId { get { 
				// Takes "scene" plus one digit from 1 to 5, so "ep1scene4b" uses icon "scene4";
				// other ids use the whole id.
				string match = Regex.Match(Id, "(?<sceneId>scene[1-5]{1})").Value;
				return (!string.IsNullOrEmpty(match) ? match.ToLower() : Id.ToLower()); 
			} 
		}

		[JsonIgnore]
		public bool Playable { get { return Progress.Discovered && !Progress.Disabled; }}

		/// <summary>
		/// Ids are compared as strings, so "scene10" sorts before "scene2"; only playable scenes
		/// count here, while IsFirstScene looks at all scenes.
		/// </summary>
		[JsonIgnore]
		public bool IsLastScene { get { return Episode.FindAllItems<Scene>().Where(s => s.Playable).OrderByDescending(s => s.Id).FirstOrDefault() == this; } }

		[JsonIgnore]
		public bool IsFirstScene { get { return Episode.FindAllItems<Scene>().OrderBy(s => s.Id).FirstOrDefault() == this; } }	

		/// <summary>
		/// Mastery indexes the constant array directly; a value outside its bounds throws.
		/// </summary>
		[JsonIgnore]
		public int HiddenObjectsToFind { get { return HOConstants.HO_ITEMS_TO_FIND_PER_MASTERY[Progress.Mastery]; } }

		[JsonIgnore]
		public int[] MasteryScoreRequirements;

		[JsonIgnore]
		public IEnumerable<Clue> Clues {
			// Re-evaluated on each enumeration, collecting the clues of every FindClueInSceneTask
			// whose Item is this scene.
			get { return Episode.Tasks.Where(t => t is FindClueInSceneTask && t.Item == this).SelectMany(t => ((FindClueInSceneTask)t).CluesToFind); }
		}

	}
}
