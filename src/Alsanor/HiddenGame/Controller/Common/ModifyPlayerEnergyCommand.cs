/*
 * Adds Amount, which may be negative, to the player's energy without clamping. It keeps the next
 * recharge date on its schedule, raises MaxEnergyModDate and saves the player. A zero amount
 * returns without any change or save.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
    using strange.extensions.command.impl;
    
    using Alsanor.HiddenGame.Constants;
    using Alsanor.HiddenGame.Model.Player.Progress;
    using Alsanor.HiddenGame.Service;

	public class ModifyPlayerEnergyCommand : Command
	{
		[Inject]
		public int Amount { get; set; }
	
		[Inject]
		public Player Player { get; set; }
	
		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }
	
		[Inject]
		public ITimeService TimeService { get; set; }
		
		[Inject]
		public InitCheckEnergyRechargeSignal InitCheckEnergyRechargeSignal { get; set; }

		public override void Execute()
		{
			if (Amount == 0)
				return;

		    int newEnergy = Player.Energy + Amount;
		    int currentTime = Threadsafe.Time.EpochTime(TimeService.CurrentTime);
        	
			if (newEnergy < GameConstants.MAX_PLAYER_ENERGY)
			{
				// FullEnergy is read before Energy is updated, so this branch means energy was
				// full before the change; a fresh full interval starts now.
				if(Player.FullEnergy) {
					Player.NextEnergyRechargeDate = currentTime + GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS;
				}
				else if(Player.NextEnergyRechargeDate <= currentTime)
				{
					// Keeps the schedule's phase. With an interval of 100, a next date of 1000 and
					// a time of 1250, 50 seconds are past, so the next date becomes 1300.
					var timePast = (currentTime - Player.NextEnergyRechargeDate) % GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS;
					Player.NextEnergyRechargeDate = currentTime - timePast + GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS;
				}
        	
				InitCheckEnergyRechargeSignal.Dispatch ();
			}
			
			Player.MaxEnergyModDate = System.Math.Max(Player.MaxEnergyModDate, currentTime);
			Player.Energy = newEnergy;
			
			SaveCurrentPlayerSignal.Dispatch ();
		}
	}
}
