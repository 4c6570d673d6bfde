/*
 * Spends one regular hint charge to highlight a random remaining hidden object. The hint sound
 * plays whenever a charge is available.
 */
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.HO
{
	public class HOHintCommand : Command
	{
		public HOHintCommand ()
		{
		}

		[Inject]
		public HOGameModel HOGameModel { get; set; }

		[Inject]
		public HOShowHintForObjectSignal HOShowHintForObjectSignal { get; set; }

		[Inject]
		public Player Player { get; set; }

		[Inject]
		public PlaySFXSignal PlaySFXSignal { get; set; }

		public override void Execute ()
		{
			if (Player.RegularHintCharge > 0) 
			{
				// play regular hint sound
				this.PlaySFXSignal.Dispatch("reg_hint");

				// Null entries among the active objects are filtered out before a random one is
				// picked.
				HOContainer ho = this.HOGameModel.ActiveObjects.Where(
					activeObj => 
						activeObj != null).ToList().RandomElement(false);

				// The charge is spent only when an object was picked, although the sound has
				// already played by then.
				if (ho != null)
				{
				    this.HOShowHintForObjectSignal.Dispatch (ho);
					Player.RegularHintCharge--;
				} 
			}
		}
	}
}
