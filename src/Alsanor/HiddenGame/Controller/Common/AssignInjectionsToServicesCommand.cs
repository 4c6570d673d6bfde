/*
 * Wires shared models into services. The tracking service gets the player, game settings and
 * episode manager, and the memory manager gets the player and UI flow model. Each ExceptionCaught
 * event from the error-tracking service is then forwarded through ExceptionCaughtSignal.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	public class AssignInjectionsToServicesCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public Service.ITrackingService TrackingService { get; set; }

		[Inject]
		public Service.IMemoryManager MemoryManager { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public Service.Configuration.IEpisodeManager EpisodeManager { get; set; }

		[Inject]
		public Model.Player.GameSettings GameSettings { get; set; }

		[Inject]
		public Model.UI.UIFlowModel UIFlowModel { get; set; }

		[Inject]
		public ExceptionCaughtSignal ExceptionCaughtSignal { get; set; }

		#region implemented abstract members of ICommand

		public override void Execute ()
		{
			TrackingService.InjectModels (Player, GameSettings, EpisodeManager);
			MemoryManager.Player = Player;
			MemoryManager.UIFlowModel = UIFlowModel;
			Services.SBS.ErrorTracking.ExceptionCaught += ExceptionCaughtSignal.Dispatch;
		}

		#endregion
	}
}
