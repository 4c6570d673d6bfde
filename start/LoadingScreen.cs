// Stand-in for the start scene's loading screen (LoadingMenuView and its mediator, whose scene is
// not written): each fade the game asks for completes at once.
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Setup;

namespace Start
{
	/// <summary>
	/// Answers ShowLoadingMenuSignal as the loading screen does when its fade has played: End
	/// fades out, every other state fades in.
	/// </summary>
	public static class LoadingScreen
	{
		public static void Attach(HiddenBaseContext root)
		{
			root.injectionBinder.GetInstance<ShowLoadingMenuSignal>().AddListener(state =>
			{
				if (state == LoadingState.End)
				{
					root.injectionBinder.GetInstance<LoadingFadeoutCompletedSignal>().Dispatch();
				}
				else
				{
					root.injectionBinder.GetInstance<LoadingFadeinCompletedSignal>().Dispatch();
				}
			});
		}
	}
}
