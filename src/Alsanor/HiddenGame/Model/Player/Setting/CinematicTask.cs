/*
 * A character-bound task that starts immediately, skips the completion view and gives no points;
 * the setters for these discard values, while the variation name is freely settable.
 */
using LitJson;

using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class CinematicTask : BaseTask<TaskProgress<CinematicTask>, Character>
	{
		public CinematicTask()
		{
		}

		public CinematicTask(Episode episode)
			: base(episode)
		{
		}

		public CinematicTask(Episode episode, Character item)
			: base(episode, item)
		{
		}

		[JsonIgnore]
		public override int Points
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}


		[JsonIgnore]
		public override bool StartImmediately
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		[JsonIgnore]
		public override bool SkipCompleteView
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public override string VariationName { get; set; }

		/// <summary>
		/// Only a completion dialogue is created, so DialogueStart stays null, which UpdateIds
		/// tolerates.
		/// </summary>
		protected override void InitDialogues()
		{
			DialogueComplete = new Dialogue();
		}
	}
}
