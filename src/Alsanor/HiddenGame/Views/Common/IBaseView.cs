/*
 * A Strange IoC view that adds a parameterless Init step.
 */
using strange.extensions.mediation.api;

namespace Alsanor.HiddenGame.Views.Common
{
	public interface IBaseView : IView
	{
		
		void Init();
	}
}
