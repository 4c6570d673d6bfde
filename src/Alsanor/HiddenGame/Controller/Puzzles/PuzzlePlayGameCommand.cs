/*
 * Runs one puzzle session. It retains itself, subscribes to the quit and end signals, then
 * dispatches StartPuzzleSignal. Ending removes both listeners, plays the victory jingle and
 * releases the command. Quitting flags the player, clears GameState's puzzle model, removes the
 * listeners, fails the command and loads the main menu.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class PuzzlePlayGameCommand : Command
    {
        [Inject]
        public StartPuzzleSignal StartPuzzleSignal { get; set; }

        [Inject]
        public EndPuzzleSignal EndPuzzleSignal { get; set; }
        
        [Inject]
        public PlayJingleSignal PlayJingleSignal { get; set; }
        
        [Inject]
        public QuitPuzzleSignal QuitPuzzleSignal { get; set; }

        [Inject]
        public LoadMainMenuSceneSignal LoadMainMenuSceneSignal { get; set; }
        
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public GameState GameState { get; set; }

        public override void Execute()
        {
            Retain();

            // Subscribed before the start dispatch, so an end raised during start is still caught,
            // as when InitBasePuzzleSceneCommand had no puzzle data.
            QuitPuzzleSignal.AddListener(HandlePuzzleQuit);
            EndPuzzleSignal.AddListener(HandlePuzzleEnd);
            
            StartPuzzleSignal.Dispatch();
        }

        private void HandlePuzzleQuit()
        {
            Player.QuitGameplayInCurrentSession = true;
            GameState.PuzzleGameModel = null;
            RemoveListeners();
            // Fail instead of Release marks the command as failed, which in a StrangeIoC sequence
            // stops the commands queued after it.
            Fail();
            LoadMainMenuSceneSignal.Dispatch();
        }
        
        private void HandlePuzzleEnd()
        {
            RemoveListeners();

            PlayJingleSignal.Dispatch("jingle_generic_puzzle_victory");
            
            Release();
        }

        /// <summary>
        /// Both handlers call this, so neither handler can fire again for a finished session.
        /// </summary>
        private void RemoveListeners()
        {
            QuitPuzzleSignal.RemoveListener(HandlePuzzleQuit);
            EndPuzzleSignal.RemoveListener(HandlePuzzleEnd);
        }
    }
}
