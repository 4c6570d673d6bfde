/*
 * Prices skipping a running timer. The remaining fraction of the timer's full length is multiplied
 * by the startCash of the matching price tier and rounded up. UpdateConfig sorts the tiers by
 * minutes, which the tier search depends on. It must run first and supply at least one tier.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
	using System;
	using System.Linq;
	using AlsanorDebug = Alsanor.Core.AlsanorDebug;
	using Alsanor.HiddenGame.Model.Player.Setting;
	using ServiceJson = Alsanor.Services.Core.Data.Json;

	public class TimerPriceConfigManager : IConfigHolder
	{
		private TimerPrices _prices;

		public TimerPriceConfigManager()
		{
		}
		
		public int GetSkipPrice(ITimedTask timerTask)
		{
			if (timerTask.Progress.TimeSpanTillCompletion.TotalMinutes <= 0)	// timer has already run out, be nice and make this free for the user.
			{
				return 0;	
			}
			
			if (timerTask.OverwriteSkipTimerCost > 0)
			{
				return timerTask.OverwriteSkipTimerCost;
			}
			
			return GetSkipPrice((int) Math.Ceiling(timerTask.Progress.TimeSpanTillCompletion.TotalMinutes), timerTask.TimerPeriodInMinutes);
		}
		
		public int GetSkipPrice(int timeLeftInMinutes, double initialMinutes)
		{
			if (initialMinutes == 0)
			{
				return 0;
			}

			// Picks the last tier whose minutes is at or below initialMinutes, or the first tier
			// if none is. Example: tiers 60→10 and 240→30, initialMinutes 120, timeLeft 30: the 60
			// tier is chosen, and ceil(0.25×10) gives 3.
			var priceItem = _prices.timerPrices[0];
			for (var i = 0; i < _prices.timerPrices.Count; ++i)
			{
				if (_prices.timerPrices[i].minutes > initialMinutes)
				{
					priceItem = _prices.timerPrices[Math.Max(i - 1, 0)];
					break;
				}
				else if (i == _prices.timerPrices.Count - 1)
				{
					priceItem = _prices.timerPrices[i];
				}
			}

			if (priceItem != null)
			{
				var factor = (double) timeLeftInMinutes / initialMinutes;
				return (int) Math.Ceiling(factor * priceItem.startCash);
			}

			return 1;
		}

		public void UpdateConfig(string json)
		{
			_prices = ServiceJson.Deserialize<TimerPrices>(json);
			_prices.timerPrices = _prices.timerPrices
										 .OrderBy(tp => tp.minutes)
										 .ToList();
		}
	}
}
