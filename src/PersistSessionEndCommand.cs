/*
 * Records the session end time on a separate thread, so Execute returns without waiting for it,
 * and resets the per-session rating-request flag.
 */
using System.Threading;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;
using Alsanor.Threadsafe;

public class PersistSessionEndCommand : Command
{
    [Inject]
    public Player Player { get; set; }

	public override void Execute()
	{
        new Thread(() => AppConstants.SetSessionEnd(Time.UtcNow())).Start();
        Player.AskedForRatingInSession = false;
	}
}
