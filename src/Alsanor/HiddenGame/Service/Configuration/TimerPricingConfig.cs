namespace Alsanor.HiddenGame.Service.Configuration
{
	using System.Collections.Generic;

	/// <summary>
	/// Contains a list of timer prices.
	/// Has seperate constant for the currently used config format version.
	/// </summary>
	public class TimerPrices
	{
		public int formatVersion = 1;
		public List<TimerPrice> timerPrices = new List<TimerPrice>();
	}

	/// <summary>
	/// Configuration thats assigns a timer duration with a price for skipping the timer.
	/// </summary>
	public class TimerPrice
	{
		/// <summary>
		/// Timer length in minutes at which this tier applies.
		/// </summary>
		public int minutes;
		/// <summary>
		/// Price to skip at the very start of the timer, scaled down as time runs out.
		/// </summary>
		public int startCash;

		public TimerPrice() 
		{
			// NOOP
		}
		
		public TimerPrice(int minutes, int startCash) 
		{
			this.minutes = minutes;
			this.startCash = startCash;
		}

		public override string ToString()
		{
			return string.Format("[TimerPrice] TimeInMinutes:{0} Cash:{1}", minutes, startCash);
		}
	}
}
