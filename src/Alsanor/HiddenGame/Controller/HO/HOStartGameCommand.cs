/*
 * Starts a prepared round: publishes the shared HOGameModel in GameState, sends the HUD the
 * starting active objects and hooks the model's elapsed-time update to the per-frame tick signal.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class HOStartGameCommand : Command
    {
        [Inject]
        public HOUpdateItemsSignal HOUpdateItemsSignal { get; set; }

        [Inject]
        public HOGameModel HOGameModel { get; set; }

        [Inject]
        public GameState GameState { get; set; }

        [Inject]
        public ITickService TickService { get; set; }

        public override void Execute()
        {
            GameState.HOGameModel = HOGameModel;
            HOUpdateItemsSignal.Dispatch(HOGameModel.ActiveObjects);

            TickService.FrameUpdateSignal.AddListener(HOGameModel.UpdateElapsedTime);
 
        }
    }
}
