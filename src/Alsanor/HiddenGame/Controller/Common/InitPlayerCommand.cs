/*
 * Makes a player available across contexts. It loads the stored player, or creates a new one and
 * saves it asynchronously when loading returns null. It binds only when no Player binding exists
 * yet, so later runs keep the first instance.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	using strange.extensions.command.impl;
	using Alsanor.HiddenGame.Model.Player.Progress;
	using Alsanor.HiddenGame.Service;
	
	public class InitPlayerCommand : Command
	{
		[Inject]
		public IStorageService StorageService { get; set; }
	
		public override void Execute()
		{
            if(injectionBinder.GetBinding<Player>() == null)
            {
                var player = LoadOrCreatePlayer();
                injectionBinder.Bind<Player>().ToValue(player).CrossContext();
            }
		}
	
		private Player LoadOrCreatePlayer()
		{
			var player = StorageService.LoadPlayer();
            
			if(player == null)
			{
                AlsanorDebug.LogWarning("Could not load player, will create new one");
				player = new Player();
				StorageService.SavePlayerAsync (player);
			}

			return player;
		}
	}
}
