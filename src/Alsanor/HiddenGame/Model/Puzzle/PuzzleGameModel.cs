/*
 * Accumulates elapsed time only while unpaused, and Paused starts true; the energy reward falls by
 * one for every TimePerEnergy of elapsed time.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Puzzle {
	public class PuzzleGameModel {
		public float TimeElapsedInSeconds;
		public int StartEnergyReward = 10;
		public float TimePerEnergy = 5f;
		public bool Paused = true;

		public float CurrentEnergyReward {
			get {
						// With the defaults, 20 elapsed gives 10 - 20/5 = 6, and from 50 on the
						// reward stays 0; the result is a float, not rounded.
						return Mathf.Max(0f, StartEnergyReward - TimeElapsedInSeconds / TimePerEnergy);
			}
		}

		public void UpdateElapsedTime(float deltaTime) {
			if (!Paused) {
				TimeElapsedInSeconds += deltaTime;
			}
		}
	}
}
