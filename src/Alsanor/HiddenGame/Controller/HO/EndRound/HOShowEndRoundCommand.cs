/*
 * Shows the end-of-round scene additively over the hidden-object scene, plays a high-score or a
 * regular jingle, and listens for a replay request. The listener and the jingle are cleaned up on
 * release or when a replay goes ahead.
 */
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.HO.EndRound
{
	public class HOShowEndRoundCommand : LoadAndRetainUntilContextExitedCommand
	{
		public HOShowEndRoundCommand ()
		{
		}

		[Inject]
		public ReplayHOSceneSignal ReplayHOSceneSignal { get; set; }

		[Inject]
		public TryPlayHOSceneSignal TryPlayHOSceneSignal { get; set; }

		[Inject]
		public GameState GameState { get; set; }

		[Inject]
		public Player Player { get; set; }

		[Inject]
		public PlayJingleSignal PlayJingleSignal { get; set; }

		[Inject]
		public StopAudioPlayListSignal StopAudioPlayListSignal { get; set; }

		#region implemented abstract members of BaseLoadAndRetainUntilContextActionCommand

		protected override MainView MainView {
			get {
				return MainView.EndRoundScene;
			}
		}

		protected override bool LoadAdditively {
			get {
				return true;
			}
		}
		#endregion

		public override void Execute ()
		{
		    base.Execute ();

			this.PlayAudio ();

			this.ReplayHOSceneSignal.AddListener (HandleReplayHOScene);
		}

		private void PlayAudio()
		{
			if (this.GameState.HOGameModel.IsHighScore) {
				this.PlayJingleSignal.Dispatch ("jingle_score_screen_highscore");
			} else {
				this.PlayJingleSignal.Dispatch ("jingle_score_screen_regular");	
			}				
		}

		private void HandleReplayHOScene ()
		{
		    // With enough energy, this command is failed and cleaned up before the replay attempt.
		    // With too little, the listener stays, so another replay request is still heard. The
		    // replay signal is dispatched in both cases.
		    if (this.Player.Energy >= this.GameState.HOGameModel.Scene.EnergyCost)
		    {
                Fail();
		        CleanUpSignalsAndSound();
		    }

			this.TryPlayHOSceneSignal.Dispatch (this.GameState.HOGameModel.Scene);
	    }

		private void CleanUpSignalsAndSound()
		{
			this.ReplayHOSceneSignal.RemoveListener (HandleReplayHOScene);
			this.StopAudioPlayListSignal.Dispatch("Jingle");
		}

		/// <summary>
		/// Release repeats the cleanup, so the listener is removed and the jingle stopped however
		/// the command ends.
		/// </summary>
		public override void Release ()
		{
			CleanUpSignalsAndSound ();
			base.Release ();
		}
	}
}
