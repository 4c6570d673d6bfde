/*
 * Base for load-and-retain commands tied to context start: it returns the injected context-started
 * signal as the ContextActionSignal that the base command relies on.
 */
using Alsanor.HiddenGame.Setup;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public abstract class LoadAndRetainUntilContextStartedCommand : BaseLoadAndRetainUntilContextActionCommand
	{
		protected LoadAndRetainUntilContextStartedCommand ()
		{
		}

		[Inject]
		public ContextStartedSignal ContextStartedSignal{get; set;}

		protected override ContextActionSignal ContextActionSignal 
		{
			get
			{
				return this.ContextStartedSignal;
			}
		}
	}
}
