/*
 * Closes the dialogue scene by giving the base close command its entry, looked up in the main view
 * stack.
 */
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.Dialogues
{
    public class ExitDialogueSceneCommand : CloseCurrentMainViewCommand
    {
        protected override MainViewVO MainViewVO
        {
            get { return UIFlowModel.GetMainViewVOFromMainViewStack(MainView.DialogueScene); }
        }
    }
}
