using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Model.HOGame
{
	/// <summary>
	/// State of one hidden-object round: the objects drawn for it, the ones active and found, the
	/// clues, the rewards placed under objects, the play time, the score parts and the multiplier.
	/// One instance lives per HO scene context; HOInitGameCommand fills it, the HO commands change
	/// it and HOFinishGameCommand scores it.
	/// </summary>
	public class HOGameModel
	{
		public HOGameModel()
		{
			FoundObjects = new List<HOContainer>();
			Rewards = new List<Reward>();
			ScoreMultiplier = 1;
		}

		#region setup

		public Scene Scene { get; set; }

		/// <summary>
		/// The task the round is played for, or null for a free play.
		/// </summary>
		public ITask Task { get; set; }

		/// <summary>
		/// Mastery, progress to the next mastery and badges at round start, so that the gains can
		/// be measured and animated afterwards.
		/// </summary>
		public int StartingMastery { get; set; }
		public float StartingMasteryProgress { get; set; }
		public int StartingBadges { get; set; }
		public int PreviousTotalScore { get; set; }

		/// <summary>
		/// The clue containers of the task's clues that lie in this scene.
		/// </summary>
		public List<ClueContainer> Clues { get; set; }

		/// <summary>
		/// Every object put into the scene: the drawn objects, whether or not they are to be found,
		/// and the clues.
		/// </summary>
		public List<HOContainer> HiddenObjectsToShow { get; set; }

		/// <summary>
		/// The objects the player must find, clues last.
		/// </summary>
		public List<HOContainer> HiddenObjectsToFind { get; set; }

		/// <summary>
		/// The slots of the HUD: the objects that can be found now; a slot is null once nothing is
		/// left to fill it.
		/// </summary>
		public HOContainer[] ActiveObjects { get; set; }

		/// <summary>
		/// Rewards rolled for the round (and badges added when it is scored).
		/// </summary>
		public List<Reward> Rewards { get; private set; }

		/// <summary>
		/// Ids of the objects under which the random reward and the file part reward lie.
		/// </summary>
		public string randomRewardObjectId { get; set; }
		public string filePartRewardObjectId { get; set; }

		#endregion

		#region play

		public List<HOContainer> FoundObjects { get; private set; }

		/// <summary>
		/// The objects still to find that are neither found nor active yet, in the order in which
		/// they will fill freed slots.
		/// </summary>
		public IEnumerable<HOContainer> HiddenObjectsToActivate
		{
			get
			{
				if (HiddenObjectsToFind == null)
				{
					return Enumerable.Empty<HOContainer>();
				}
				return HiddenObjectsToFind.Where(ho => !FoundObjects.Contains(ho) && (ActiveObjects == null || !ActiveObjects.Contains(ho)));
			}
		}

		/// <summary>
		/// True once every object to find has been found.
		/// </summary>
		public bool AllObjectsFound
		{
			get { return HiddenObjectsToFind != null && HiddenObjectsToFind.All(ho => FoundObjects.Contains(ho)); }
		}

		/// <summary>
		/// While paused, time and the multiplier timer stand still.
		/// </summary>
		public bool Paused { get; set; }

		public int MissedClicks { get; set; }
		public int HintsUsed { get; set; }
		public int SuperHintsUsed { get; set; }

		public float ElapsedTimeInSeconds { get; private set; }

		/// <summary>
		/// 1 at start; each find raises it (up to HOConstants.MAX_MULTIPLIER) and restarts its
		/// timer. When the timer runs out it falls back to 1.
		/// </summary>
		public int ScoreMultiplier { get; set; }
		public float ScoreMultiplierRemainingTime { get; set; }

		/// <summary>
		/// Share of the current multiplier's duration still left, from 1 down to 0.
		/// </summary>
		public float ScoreMultiplierRemainingProgress
		{
			get
			{
				int level = System.Math.Max(1, System.Math.Min(ScoreMultiplier, HOConstants.DEFAULT_MULTIPLIER_DURATIONS.Count));
				return System.Math.Max(0f, ScoreMultiplierRemainingTime / HOConstants.DEFAULT_MULTIPLIER_DURATIONS[level - 1]);
			}
		}

		/// <summary>
		/// Listener of the tick service's frame signal: counts play time and runs the multiplier
		/// timer down, unless paused.
		/// </summary>
		public void UpdateElapsedTime(float deltaTime)
		{
			if (Paused)
			{
				return;
			}

			ElapsedTimeInSeconds += deltaTime;

			if (ScoreMultiplier > 1)
			{
				ScoreMultiplierRemainingTime -= deltaTime;
				if (ScoreMultiplierRemainingTime <= 0f)
				{
					ScoreMultiplierRemainingTime = 0f;
					ScoreMultiplier = 1;
				}
			}
		}

		#endregion

		#region scores

		/// <summary>
		/// Points for the found objects (10000 times the multiplier at each find).
		/// </summary>
		public int BaseScore { get; set; }
		public int TimeScore { get; set; }
		public int AccuracyScore { get; set; }
		public int HintScore { get; set; }
		public int BonusScore { get; set; }

		/// <summary>
		/// The round's score: the sum of its parts.
		/// </summary>
		public int LastPlayScore
		{
			get { return BaseScore + TimeScore + AccuracyScore + HintScore + BonusScore; }
		}

		/// <summary>
		/// Set when the round is scored: the round beat the scene's high score.
		/// </summary>
		public bool IsHighScore { get; set; }

		/// <summary>
		/// True when the scene's mastery, or the progress towards the next one, rose in the round.
		/// </summary>
		public bool MasteryProgressIncreased
		{
			get
			{
				if (Scene == null)
				{
					return false;
				}
				var progress = Scene.Progress;
				return progress.Mastery > StartingMastery
					|| (progress.Mastery == StartingMastery && progress.ProgressToNextMastery > StartingMasteryProgress);
			}
		}

		#endregion
	}
}
