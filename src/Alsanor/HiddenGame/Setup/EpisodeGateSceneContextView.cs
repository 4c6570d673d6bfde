/*
 * Unity Awake hook that creates the episode gate context for this view and starts it right away.
 */
using Alsanor.HiddenGame.Controller;
using strange.extensions.context.impl;

namespace Alsanor.HiddenGame.Setup
{
	public class EpisodeGateSceneContextView : ContextView
	{
		private void Awake()
		{
			AlsanorDebug.Log("initialize EpisodeGateSceneContextView");
			context = new EpisodeGateSceneContext(this, true);
			context.Start();
		}
	}
}
