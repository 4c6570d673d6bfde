/*
 * Character task whose badge cost sits in the public _badges field, starting at the game's default
 * cost and read or written through BadgesCost; InitDialogues gives it new empty start and complete
 * dialogues.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Model.Player.Setting {
	public class TalkToCharacterTask : BaseTask<TaskProgress<TalkToCharacterTask>, Character> {
		public int _badges = GameConstants.DEFAULT_BADGES_COST;
		public TalkToCharacterTask() {}
		public TalkToCharacterTask(Episode episode) : base(episode) {}
		public TalkToCharacterTask(Episode episode, Character item) : base(episode, item) {}

		public override int BadgesCost { get {return _badges;} 
			set {_badges = value;} }

		protected override void InitDialogues()
		{
			DialogueStart = new Dialogue();
			DialogueComplete = new Dialogue();
		}
	}
}
