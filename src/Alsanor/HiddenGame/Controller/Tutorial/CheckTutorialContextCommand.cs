/*
 * Guards tutorial sequences by scene: each command fails, stopping its sequence, unless the
 * injected context is a TContext or derives from it. The three concrete commands pin this to the
 * episode-gate, end-scene and free-gift contexts.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
	using Setup;
	
	public abstract class CheckTutorialContextCommand<TContext> : Command where TContext : HiddenBaseContext
	{
		[Inject]
		public HiddenBaseContext Context { get; set; }

		public override void Execute ()
		{
			if (!(Context is TContext))
				Fail ();
		}
	}
	
	public class CheckEpisodeGateContextCommand : CheckTutorialContextCommand<EpisodeGateSceneContext>
	{
		
	}

	public class CheckEndRoundContextCommand : CheckTutorialContextCommand<EndSceneContext>
	{
		
	}

	public class CheckFreeGiftContextCommand : CheckTutorialContextCommand<FreeGiftSceneContext>
	{
		
	}

}
