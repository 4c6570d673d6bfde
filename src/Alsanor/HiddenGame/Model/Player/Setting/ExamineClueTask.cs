using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	/// <summary>
	/// This is an archived item. It used to be an unlock task.
	/// </summary>
	public class ExamineClueTask : BaseTask<TaskProgress<ExamineClueTask>, Clue>
	{
		/// <summary>
		/// Examining a clue costs one badge unless the JSON sets another amount.
		/// </summary>
		private int _badges = GameConstants.DEFAULT_BADGES_COST;

		public ExamineClueTask()
		{
		}

		public ExamineClueTask(Episode episode)
			: base(episode)
		{
		}

		public ExamineClueTask(Episode episode, Clue item)
			: base(episode, item)
		{
		}

		public override int BadgesCost
		{
			get
			{
				return _badges;
			}
			set
			{
				_badges = value;
			}
		}

		/// <summary>
		/// Only a closing dialogue is created; DialogueStart stays null.
		/// </summary>
		protected override void InitDialogues()
		{
			DialogueComplete = new Dialogue();
		}
	}
}
