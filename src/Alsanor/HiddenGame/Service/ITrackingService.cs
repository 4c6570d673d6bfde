/*
 * Declares analytics calls for scenes, episodes, tasks, funnel steps, purchases and generic
 * events. InjectModels passes in the player, settings and episode manager models.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;
using static Alsanor.Tracking.RoundTracker;

namespace Alsanor.HiddenGame.Service
{
	public interface ITrackingService
	{
		void InjectModels(Player player, GameSettings settings, IEpisodeManager episodeManager);
		void TrackSceneStart(HOGameModel gameModel);
		void TrackSceneEnd(HOGameModel gameModel, RoundOutcome outcome);
		void TrackEpisodeStart();
		void TrackEpisodeComplete(IEnumerable<string> completeSceneIds);
		void TrackTaskCompleted(ITask task);
		void TrackTimerTaskTimeSkipped(ITimedTask task, int skipCost);
		/// <summary>
		/// Returns an int, and LastFunnelStep exposes the most recent funnel step as an int as
		/// well.
		/// </summary>
		int TrackFunnel(FunnelStep step);
		void TrackInGamePurchase(PlayerItem playerItem, int price, int amount);
		/// <summary>
		/// Returns tracking data for a shop entry as string pairs, where the other calls here
		/// record an event.
		/// </summary>
		Dictionary<string, string> GetPaymentTrackingData(ShopEntry shopItem);
		void TrackEvent(string eventType, string eventValue);
		int LastFunnelStep { get; }
	}
}
