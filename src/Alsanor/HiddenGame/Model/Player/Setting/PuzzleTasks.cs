/*
 * Declares one task class per puzzle kind, each binding its own progress and item types to
 * BaseTask. Each class replaces the base task's fixed badge cost of 0 with a settable cost that
 * starts at the game's default. The classes differ only in their type arguments, so the journal
 * icon, keys and start rules all come from BaseTask and the item type.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
    public class RotatingTilesPuzzleTask : BaseTask<TaskProgress<RotatingTilesPuzzleTask>, RotatingTilesPuzzle>
    {
        /// <summary>
        /// Backing field lets JSON set a per-task badge cost; ShowHintInJournal hides the hint
        /// while the episode's unused badges are fewer than this.
        /// </summary>
        private int _badges = GameConstants.DEFAULT_BADGES_COST;

        public RotatingTilesPuzzleTask()
        {
        }

        /// <summary>
        /// Unlike the base, this setter keeps the value, so a stored cost survives loading.
        /// </summary>
        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }

    /// <summary>
    /// The same badge-cost pattern applies; only the progress and item types differ.
    /// </summary>
    public class TimingPuzzleTask : BaseTask<TaskProgress<TimingPuzzleTask>, TimingPuzzle>
    {
        private int _badges = GameConstants.DEFAULT_BADGES_COST;

        public TimingPuzzleTask()
        {
        }

        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }

    /// <summary>
    /// Distinct from FingerprintsPuzzleTask only by its progress and item types, which also decide
    /// which puzzle item ItemIsOfCorrectType accepts.
    /// </summary>
    public class TakeFingerprintsPuzzleTask : BaseTask<TaskProgress<TakeFingerprintsPuzzleTask>, TakeFingerprintsPuzzle>
    {
        private int _badges = GameConstants.DEFAULT_BADGES_COST;

        public TakeFingerprintsPuzzleTask()
        {
        }

        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }

    /// <summary>
    /// Its progress type is keyed to this class, so progress objects are not shared with
    /// TakeFingerprintsPuzzleTask.
    /// </summary>
    public class FingerprintsPuzzleTask : BaseTask<TaskProgress<FingerprintsPuzzleTask>, FingerprintsPuzzle>
    {
        private int _badges = GameConstants.DEFAULT_BADGES_COST;
        public FingerprintsPuzzleTask()
        {
        }

        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }

    /// <summary>
    /// ButtonKey uses the class name, so every assemble puzzle task shares
    /// "AssemblePuzzleTask.Button".
    /// </summary>
    public class AssemblePuzzleTask : BaseTask<TaskProgress<AssemblePuzzleTask>, AssemblePuzzle>
    {
        private int _badges = GameConstants.DEFAULT_BADGES_COST;
        public AssemblePuzzleTask()
        {
        }

        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }

    /// <summary>
    /// Progress is created on demand as TaskProgress of this class, linked back to the task.
    /// </summary>
    public class LockPickPuzzleTask : BaseTask<TaskProgress<LockPickPuzzleTask>, LockPickPuzzle>
    {
        private int _badges = GameConstants.DEFAULT_BADGES_COST;

        public LockPickPuzzleTask()
        {
        }
        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }

    /// <summary>
    /// The item is resolved from ItemId as a SwipePuzzle when the episode is assigned.
    /// </summary>
    public class SwipePuzzleTask : BaseTask<TaskProgress<SwipePuzzleTask>, SwipePuzzle>
    {
        private int _badges = GameConstants.DEFAULT_BADGES_COST;
        public SwipePuzzleTask()
        {
        }

        public override int BadgesCost
        {
            get
            {
                return _badges;
            }
            set
            {
                _badges = value;
            }
        }
    }
}
