/*
 * Unity Awake hook that builds the end-round EndSceneContext for this view and starts it
 * immediately.
 */
using Alsanor.HiddenGame.Controller;
using strange.extensions.context.impl;

namespace Alsanor.HiddenGame.Setup
{
	public class EndRoundContextView : ContextView
	{
		private void Awake()
		{
			AlsanorDebug.Log("initialize EndRoundContextView");
			context = new EndSceneContext(this, true);
			context.Start();
		}
	}
}
