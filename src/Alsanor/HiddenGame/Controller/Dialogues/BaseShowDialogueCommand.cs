/*
 * Shows the task's start or completion dialogue in an additive dialogue scene and keeps the
 * command alive until the player finishes it. Execute takes DialogueStart while the task state is
 * Open and DialogueComplete otherwise. It stores that dialogue on Player, subscribes to
 * DialogueCompletedSignal and switches music for some task types. It then fades to black and loads
 * the view through the base command. When the dialogue scene's context acts, the main menu is
 * hidden. Completion unsubscribes, may close the view, and releases the command.
 */
using System.Linq;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Setup;

namespace Alsanor.HiddenGame.Controller.Dialogues
{
    public class BaseShowDialogueCommand : LoadAndRetainUntilContextStartedCommand
    {
        /// <summary>
        /// Set only on completion; until then Release calls are swallowed, so the command stays
        /// retained.
        /// </summary>
        private bool _dialogueCompleted = false;

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public DialogueCompletedSignal DialogueCompletedSignal { get; set; }

        [Inject]
        public ShowMainMenuSignal ShowMainMenuSignal { get; set; }

        [Inject]
        public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

        [Inject]
        public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

        [Inject]
        public GameState GameState { get; set; }


        protected override MainView MainView
        {
            get { return MainView.DialogueScene; }
        }

        protected override bool LoadAdditively
        {
            get { return true; }
        }

        public override void Execute()
        {
            bool isStartDialogue = GameState.TaskState == TaskState.Open;
            var dialogue = isStartDialogue ? Player.CurrentTask.DialogueStart : Player.CurrentTask.DialogueComplete;
            // A missing dialogue, or one without lines, changes nothing: no listener, no music
            // change, no loading.
            if (dialogue != null && !dialogue.Lines.IsNullOrEmptyList()) {
                Player.CurrentDialogue = dialogue;
                DialogueCompletedSignal.AddListener(HandleDialogueCompleted);

                SwitchMusicForCertainTasks(isStartDialogue);

                ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToBlack);
                base.Execute();
            }
        }

        protected override void HandleContextAction(HiddenBaseContext context)
        {
            // Actions from other views' contexts are ignored and not passed to the base.
            if (context.MainView == MainView) {
                ShowMainMenuSignal.Dispatch(false);

                base.HandleContextAction(context);
            }
        }

        private void SwitchMusicForCertainTasks(bool isStartDialogue)
        {
            // Cinematic tasks use their own variation, puzzle items choose by task type, and any
            // other task keeps the current music.
            if (Player.CurrentTask is CinematicTask) {
                CinematicTask ct = (CinematicTask)Player.CurrentTask;
                PlayMusic(ct.VariationName);

            } else if (Player.CurrentTask.Item is Puzzle) {
                string variationName = null;

                if (Player.CurrentTask is TimingPuzzleTask) {
                    var tmpPuzzle = (TimingPuzzle)Player.CurrentTask.Item;
                    variationName = isStartDialogue ? tmpPuzzle.VariationStartName : tmpPuzzle.VariationCompleteName;
                }

                // Falls back to the puzzle's general variation. For example, a timing puzzle with
                // an empty VariationCompleteName plays VariationName on its completion dialogue.
                if (string.IsNullOrEmpty(variationName)) {
                    Puzzle puzzle = Player.CurrentTask.Item as Puzzle;
                    variationName = puzzle.VariationName;
                }

                PlayMusic(variationName);
            }
        }

		private void PlayMusic(string name, string fallback = null)
		{
			// The name is used only if a clip with exactly that name is in the Music playlist.
			// Otherwise the fallback is used, which is null for every caller here, so nothing
			// plays.
			bool foundPlaylist = !string.IsNullOrEmpty(name) && MasterAudio.GrabPlaylist("Music", true).MusicSettings.Any(ms => ms.clip != null && ms.clip.name == name);
			var playlistToUse = foundPlaylist ? name : fallback;

			if(!string.IsNullOrEmpty(playlistToUse))
			{
				MasterAudio.TriggerPlaylistClip("Music", playlistToUse);

				var playlistController = PlaylistController.InstanceByName("Music");
				playlistController.CurrentPlaylistSource.loop = true;
			}
		}

        public override void Release() {
            if(_dialogueCompleted) {
				// The release might be called by the LoadAndRetainUntilContextStartedCommand before the dialogue is completed
                // in this case no Retain() was performed on the command and releasing would link this command instance to causing a memoryleak
                base.Release();
            }
        }

        protected virtual void HandleDialogueCompleted()
        {
            // Unsubscribing first stops a later completion dispatch from running this handler
            // again.
            DialogueCompletedSignal.RemoveListener(HandleDialogueCompleted);
            _dialogueCompleted = true;

            // The dialogue view is closed here only while the task state is still Open, as for a
            // start dialogue.
            if (GameState.TaskState == TaskState.Open) {
                CloseCurrentMainViewSignal.Dispatch();
            }

            Release();
        }
    }
}
