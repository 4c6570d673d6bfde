/*
 * Timing puzzle setup: a list of targets, each with start and final layer lists and a target
 * layout that defaults to the average centre of the start layers.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class TimingPuzzleConfig : PuzzleConfig {
        public List<TimingPuzzleTargetLayout> PuzzleTargets = new List<TimingPuzzleTargetLayout>();
    }

	public class TimingPuzzleTargetLayout {
		public List<LayerLayout> TargetLayoutsStart = new List<LayerLayout>();
		public List<LayerLayout> TargetLayoutsFinal = new List<LayerLayout>();


        private LayerLayout _target;
        public LayerLayout Target {
            get {
                if (_target == null) {
					// Averages the start centres once and caches the result: centres at X 100 and
					// 300 give 200. Later list changes are not seen unless Target is set back to
					// null, and an empty list divides 0 by 0, giving NaN.
					var centerX = GetSum(TargetLayoutsStart.Select(l => l.CenterX)) / TargetLayoutsStart.Count;
					var centerY = GetSum(TargetLayoutsStart.Select(l => l.CenterY)) / TargetLayoutsStart.Count;
					_target = new LayerLayout { CenterX = centerX, CenterY = centerY };
                }
                return _target;                         
            }
            set {
                _target = value;
            }
        }

		private float GetSum(IEnumerable<float> numbers) {
			var sum = 0f;
			foreach(var f in numbers) {
				sum += f;
			}
			return sum;
		}
	}
}
