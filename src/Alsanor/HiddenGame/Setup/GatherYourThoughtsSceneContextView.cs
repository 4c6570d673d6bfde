/*
 * Unity Awake hook that builds the Gather Your Thoughts context for this view and starts it at
 * once.
 */
using Alsanor.HiddenGame.Controller;
using strange.extensions.context.impl;

namespace Alsanor.HiddenGame.Setup
{
	public class GatherYourThoughtsSceneContextView : ContextView
	{
		private void Awake()
		{
			AlsanorDebug.Log("initialize GatherYourThoughtsContext");
			context = new GatherYourThoughtsSceneContext(this, true);
			context.Start();
		}
	}
}
