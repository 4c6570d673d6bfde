/*
 * Closes one specific main view by picking the first stack entry that shows the injected MainView.
 * It does nothing when that view is not on the stack.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class CloseMainViewCommand : CloseCurrentMainViewCommand
	{
		public CloseMainViewCommand ()
		{
		}

		[Inject]
		public MainView MainView { get; set; }

		protected override MainViewVO MainViewVO
		{
			get
			{
				return this.UIFlowModel.MainViewStack.FirstOrDefault(mvo => mvo.View == this.MainView);
			}
		}
	}
}
