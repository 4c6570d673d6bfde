/*
 * Unity Awake hook that builds the hidden-object scene context and starts it.
 */
using Alsanor.HiddenGame.Controller;
using strange.extensions.context.impl;

namespace Alsanor.HiddenGame.Setup
{
	public class HOSceneContextView : ContextView
	{
		private void Awake()
		{
			context = new HOSceneContext(this, true);
			context.Start();
		}
	}
}
