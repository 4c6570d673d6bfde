/*
 * Base for commands that try to start a hidden-object scene. Subclasses name the scene and may
 * turn off the jingle or replace the energy check.
 */
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public abstract class BaseTryPlayHOSceneCommand : Command
	{
		protected BaseTryPlayHOSceneCommand ()
		{
		}

		[Inject]
		public ShowOutOfItemSignal ShowOutOfItemSignal {get; set;}

		[Inject]
		public Player Player { get; set; }

		[Inject]
		public PlayJingleSignal PlayJingleSignal { get; set; }

		[Inject]
		public TrackFunnelSignal TrackFunnelSignal {get; set;}

		protected abstract Scene SceneToPlay { get; }

		protected virtual bool ShouldPlayJingle
		{
		    get
		    {
		        return true;
		    }
		}

		protected virtual bool CanPlayGame
		{
		    get
		    {
		        // Energy equal to the cost is enough: for example, 5 energy against a cost of 5
		        // passes.
		        return this.Player.Energy >= SceneToPlay.EnergyCost;
		    }
		}

		public override void Execute ()
		{
			// With too little energy, the out-of-energy prompt is shown and Fail stops the
			// command. Otherwise the scene becomes current, and no energy is deducted here.
			if (!this.CanPlayGame)
			{
			    this.ShowOutOfItemSignal.Dispatch(PlayerItem.Energy);
			    this.Fail();
			    return;
			}

			if (this.Player.CurrentTask != null)
			{
				this.TrackFunnelSignal.Dispatch(FunnelType.task_start.ToString(),true);
			}

			if (this.ShouldPlayJingle)
			{
				this.PlayJingleSignal.Dispatch ("jingle_investigate");
			}
			this.Player.CurrentScene = this.SceneToPlay;
		}
	}
}
