/*
 * Starts a per-frame check that grants the energy recharged over time. Each frame waits for a
 * valid server time, for up to TIMEOUT_WAITING_FOR_VALID_TIME seconds after startup. It then
 * compares the epoch time with the player's next recharge date and dispatches the energy owed,
 * capped at the maximum. Once energy is full, the listener removes itself.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	using strange.extensions.command.impl;
	using Alsanor.HiddenGame.Model.Player.Progress;
    using Alsanor.HiddenGame.Service;
    using Alsanor.HiddenGame.Util;
	using UnityEngine;
	using Alsanor.HiddenGame.Constants;
	
	public class InitCheckEnergyRechargeCommand : Command
	{
		[Inject]
		public Player Player { get; set; }
	
		[Inject]
		public ModifyPlayerEnergySignal ModifyPlayerEnergySignal { get; set; }
            
		[Inject]
		public ITimeService TimeService { get; set; }
            
		[Inject]
		public ITickService TickService { get; set; }
        
        const int TIMEOUT_WAITING_FOR_VALID_TIME = 3;

		public override void Execute()
		{
			TickService.FrameUpdateSignal.AddListener(CheckEnergyRecharge);
		}
	
		private void CheckEnergyRecharge(float deltaTime)
		{
            // After the timeout, the check proceeds even if the server time is still invalid.
            if (! TimeService.IsValid && TimeHelper.SecondsSinceStartup < TIMEOUT_WAITING_FOR_VALID_TIME)
            {
				AlsanorDebug.Log("No valid server time, waiting for getting server time till timeout is over", TIMEOUT_WAITING_FOR_VALID_TIME - TimeHelper.SecondsSinceStartup);
                return;
            }
            
			if (! Player.FullEnergy)
			{
                int currentTime = Threadsafe.Time.EpochTime(TimeService.CurrentTime);
				if(Player.NextEnergyRechargeDate < currentTime)
				{
					var availableEnergyRechargeTimes = CalculateAvailableEnergyRechargeTimes(currentTime);
					
					if (availableEnergyRechargeTimes > 0)
					{
						var availableEnergy = availableEnergyRechargeTimes * GameConstants.RECHARGE_ENERGY_AMOUNT;
						// The cap keeps this path from raising energy past MAX_PLAYER_ENERGY; a
						// result of zero or less dispatches nothing.
						var maxAddableEnergy = Mathf.Min(availableEnergy, GameConstants.MAX_PLAYER_ENERGY - Player.Energy);
						
						if (maxAddableEnergy > 0)
						{
							ModifyPlayerEnergySignal.Dispatch(maxAddableEnergy);
						}
					}
				}
			}
			else
			{
				//No need to check anymore, recharge is done for now
				TickService.FrameUpdateSignal.RemoveListener(CheckEnergyRecharge);
			}
		}
	
		private int CalculateAvailableEnergyRechargeTimes(int currentTime)
		{
			//add 1 cause it will normally recharge the time till next recharge
			var timePast = currentTime - Player.NextEnergyRechargeDate;
			// Counts the recharge already due plus one per full interval since then. With an
			// interval of 100, a next date of 1000 and a time of 1250, this gives 1 + 250 / 100 =
			// 3.
			return 1 + timePast / GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS;
		}
	}
}
