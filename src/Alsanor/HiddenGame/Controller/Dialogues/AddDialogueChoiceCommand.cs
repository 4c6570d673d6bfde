/*
 * Records a dialogue choice: plays the investigate jingle, then appends the injected choice string
 * to the current episode's ChoicesMade progress, without saving it here.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Dialogues
{
    public class AddDialogueChoiceCommand : Command
    {
        [Inject]
        public string Choice { get; set; }
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public PlayJingleSignal PlayJingleSignal { get; set; }

        public override void Execute()
        {
            PlayJingleSignal.Dispatch("jingle_investigate");
            Player.CurrentEpisode.Progress.ChoicesMade.Add(Choice);
        }
    }
}
