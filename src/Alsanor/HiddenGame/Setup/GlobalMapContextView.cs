/*
 * Unity Awake hook that creates the global map context for this view and starts it.
 */
using Alsanor.HiddenGame.Controller;
using strange.extensions.context.impl;

namespace Alsanor.HiddenGame.Setup
{
	public class GlobalMapContextView : ContextView
	{
		private void Awake()
		{
			AlsanorDebug.Log("initialize GlobalMapContextView");
			context = new GlobalMapContext(this, true);
			context.Start();
		}
	}
}
