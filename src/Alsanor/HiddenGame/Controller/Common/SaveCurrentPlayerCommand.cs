/*
 * Starts an asynchronous save of the player and immediately dispatches PlayerUpdatedSignal,
 * without waiting for the save. When the save promise is fulfilled, the handler logs how many
 * seconds it took, measured from _time.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Util;
using System;
using Alsanor.Threadsafe;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class SaveCurrentPlayerCommand : Command
	{
		#region Dependencies
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public IStorageService StorageService { get; set; }

		[Inject]
		public PlayerUpdatedSignal PlayerUpdatedSignal { get; set; }
		#endregion

		/// <summary>
		/// The start time of the save, read later by PlayerSaved. The handler is attached to this
		/// instance, so the field outlives Execute.
		/// </summary>
		DateTime _time;

		#region implemented abstract members of Command

		public override void Execute ()
		{
			_time = Time.UtcNow ();
			StorageService.SavePlayerAsync(Player).OnFulfilled += PlayerSaved;
			PlayerUpdatedSignal.Dispatch (Player);
		}

		void PlayerSaved (bool result)
		{
			AlsanorDebug.Log (TimeHelper.SecondsSinceStartup,Time.UtcNow().Subtract(_time).TotalSeconds);
		}
		#endregion
	}
}
