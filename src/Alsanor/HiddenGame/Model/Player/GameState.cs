/*
 * Holds the transient UI state of a play session: the current task and mini-game models, plus
 * queues of scenes and tasks waiting to be shown.
 */
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player.Setting;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Model.Puzzle;
using System;

namespace Alsanor.HiddenGame.Model.Player
{
    public class GameState
    {
        public GameState() { }

        public TaskState TaskState;
        public HOGameModel HOGameModel;
        public PuzzleGameModel PuzzleGameModel;

        public List<Scene> DiscoveredScenesToShow = new List<Scene>();
        public List<Scene> ShowStatusUpdateForScenes = new List<Scene>();
        public List<ITask> UnlockedTasksToShow = new List<ITask>();
        public Boolean MainMenuAnimationsShown = false;
        /// <summary>
        /// True only when a hidden-object game model is set and any of its rewards is a Badge;
        /// Rewards must not be null.
        /// </summary>
        public Boolean DelayBadgeUpdate { get { return HOGameModel != null && HOGameModel.Rewards.Any(rwd => rwd.Type == Progress.PlayerItem.Badge); } }
    }
}
