/*
 * Raises the player's energy by one every two seconds, starting one second after Start.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.TestViews
{
	public class TestTopBarUpdating : View
	{
		[Inject]
		public Player Player { get; set; }

		protected override void Start()
		{
			base.Start();
			// InvokeRepeating finds the method by its name string, so renaming UpdateEnergy
			// silently stops the updates.
			InvokeRepeating("UpdateEnergy", 1, 2);
		}

		void UpdateEnergy()
		{
			Player.Energy++;
		}
	}
}
