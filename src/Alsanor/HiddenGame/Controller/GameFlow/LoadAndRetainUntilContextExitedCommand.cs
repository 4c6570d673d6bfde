/*
 * Base for load-and-retain commands tied to context exit: it supplies the injected context-exited
 * signal as the base command's ContextActionSignal.
 */
namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public abstract class LoadAndRetainUntilContextExitedCommand : BaseLoadAndRetainUntilContextActionCommand
	{
		protected LoadAndRetainUntilContextExitedCommand ()
		{
		}

		[Inject]
		public ContextExitedSignal ContextExitedSignal{ get; set; }

		protected override ContextActionSignal ContextActionSignal 
		{
			get
			{
				return this.ContextExitedSignal;
			}
		}
	}
}
