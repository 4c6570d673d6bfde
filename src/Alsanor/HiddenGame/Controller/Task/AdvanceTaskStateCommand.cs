/*
 * Each time it executes, the command reads the injected GameState's TaskState and writes it back
 * increased by one.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.Task {
    public class AdvanceTaskStateCommand : Command {

        public AdvanceTaskStateCommand() {}

        [Inject]
        public GameState GameState { get; set; }
		
		public override void Execute() {
			GameState.TaskState++;
		}
    }
}
