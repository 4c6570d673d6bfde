/*
 * Defines the puzzle items. Puzzle adds a link to a related clue, a resource variation name, an
 * energy reward and a time limit to Item, and takes its icon from the clue's id when it has one.
 * Each subclass adds its own tuning: a distance buffer, or for lock picking a pin count with a
 * random pin order made on first read.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Model.Player.Setting {
	public class AssemblePuzzle : Puzzle
	{
		public AssemblePuzzle() {}

		public AssemblePuzzle(Episode episode) : base(episode) {}

		public AssemblePuzzle(Episode episode, string id) : base(episode, id) {}

		/// <summary>
		/// Starts at the PuzzleConstants default; the setter stores any value as given.
		/// </summary>
		private int _distanceBuffer = PuzzleConstants.DEFAULT_ASSEMBLE_PUZZLE_DISTANCE_BUFFER;
		public int DistanceBuffer { get { return _distanceBuffer; } set { _distanceBuffer = value; } }
	}

	public class FingerprintsPuzzle : Puzzle
	{
		public FingerprintsPuzzle() {}

		public FingerprintsPuzzle(Episode episode) : base(episode) {}

		public FingerprintsPuzzle(Episode episode, string id) : base(episode, id) {}
		
		private int _distanceBuffer = 20;
		public int DistanceBuffer { get { return _distanceBuffer; } set { _distanceBuffer = value; } }
	}

    public class LockPickPuzzle : Puzzle
    {
        public LockPickPuzzle() { }

        public LockPickPuzzle(Episode episode) : base(episode) { }

        public LockPickPuzzle(Episode episode, string id) : base(episode, id) { }

        #region NumberOfInput

        private int _numberOfInput = GameConstants.MIN_LOCK_PINS;

        public int NumberOfInput
        {
            get { return _numberOfInput; }
            // Values below MIN_LOCK_PINS are raised to it and values above MAX_LOCK_PINS lowered
            // to it.
            set { _numberOfInput = Mathf.Clamp(value, GameConstants.MIN_LOCK_PINS, GameConstants.MAX_LOCK_PINS); }
        }

        #endregion NumberOfInput

        #region Sequence

        private List<int> _sequence;

        /// <summary>
        /// Excluded from LitJson, so the order is produced at run time rather than loaded with the
        /// data.
        /// </summary>
        [JsonIgnore]
        public List<int> Sequence {
            get {
                // Generated on first read and then kept, so repeated reads give the same order
                // until a new list is assigned.
                if (_sequence.IsNullOrEmptyList()) {
                    List<int> numbers = new List<int>();
                    // Fills 1..NumberOfInput, then each step takes a random remaining number and
                    // removes it, giving a permutation without repeats. With 3 pins: [1,2,3],
                    // index 1 gives 2 leaving [1,3], index 0 gives 1 leaving [3], then 3, so the
                    // order is [2,1,3].
                    for (int i = 1; i <= NumberOfInput; i++) {
                        numbers.Add(i);
                    }

                    _sequence = new List<int>();

                    for (int i = 0; i < NumberOfInput; i++) {
                        // The integer Range excludes its upper bound, so the index always falls
                        // inside the remaining list.
                        int index = UnityEngine.Random.Range(0, numbers.Count);
                        _sequence.Add(numbers[index]);
                        numbers.RemoveAt(index);
                    }
                }

                return _sequence;
            }

            set {
                // Assigning null or an empty list makes the next read shuffle a fresh order.
                _sequence = value;
            }
        }

        #endregion Sequence
    }

	/// <summary>
	/// Every puzzle type derives from this; it is abstract, so only the concrete subclasses are
	/// created.
	/// </summary>
	public abstract class Puzzle : Item, IdBased, EpisodeObject, IItem {
		
		public Puzzle() {}

		public Puzzle(Episode episode) : base(episode) {}

		public Puzzle(Episode episode, string id) : base(episode, id) {}

		/// <summary>
		/// Clue this tasks is related to.
		/// </summary>
		[JsonIgnore]
		public Clue RelatedClue;

		/// <summary>
		/// Only read while RelatedClue is unset.
		/// </summary>
		private string _relatedClueId;

		/// <summary>
		/// Prefers the linked clue's Id over the stored one, so once RelatedClue is set, saving
		/// writes that clue's id.
		/// </summary>
		public string RelatedClueId { get { return (RelatedClue != null) ? RelatedClue.Id : _relatedClueId;  } set { _relatedClueId = value; } }

		/// <summary>
		/// Possible Variation of task resources (e.g. background image)
		/// otherwise default is used.
		/// </summary>
		public string VariationName;

		/// <summary>
		/// The puzzle shows its clue's icon when a clue id is known and falls back to its own id
		/// otherwise.
		/// </summary>
		protected override string SpriteId { get { return (RelatedClueId != null ? RelatedClueId.ToLower() : base.SpriteId); } }

		/// <summary>
		/// Reward and time limit start from PuzzleConstants defaults unless the data sets them.
		/// </summary>
		private int _bonusEnergyReward = PuzzleConstants.DEFAULT_PUZZLE_ENERGY_REWARD;
		public int BonusEnergyReward { get { return _bonusEnergyReward; } set { _bonusEnergyReward = value; } }

		private int _timeLimitInSeconds = PuzzleConstants.DEFAULT_PUZZLE_TIME;
		public int TimeLimitInSeconds { get { return _timeLimitInSeconds; } set { _timeLimitInSeconds = value; } }
	}

	public class RotatingTilesPuzzle : Puzzle
	{
		public RotatingTilesPuzzle() {}

		public RotatingTilesPuzzle(Episode episode) : base(episode) {}

		public RotatingTilesPuzzle(Episode episode, string id) : base(episode, id) {}

		private int _distanceBuffer = 20;
		public int DistanceBuffer { get { return _distanceBuffer; } set { _distanceBuffer = value; } }
	}

	public class TimingPuzzle : Puzzle
	{
		public TimingPuzzle() {}

		public TimingPuzzle(Episode episode) : base(episode) {}

		public TimingPuzzle(Episode episode, string id) : base(episode, id) {}

		private int _distanceBuffer = 20;
		public int DistanceBuffer { get { return _distanceBuffer; } set { _distanceBuffer = value; } }

		/// <summary>
		/// Names of the start and completion resource variations.
		/// </summary>
		public string VariationStartName;
		public string VariationCompleteName;
	}
	
}
