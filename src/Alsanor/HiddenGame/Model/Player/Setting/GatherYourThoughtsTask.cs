/*
 * A task built from frames, each naming a clue by id. Attaching an episode links every frame to
 * its clue. Localisation keys come from the task's complete id, and frame sprites are looked up by
 * each frame's clue id. The task starts immediately by default, but the flag is settable, and its
 * badge cost starts at 0.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class GatherYourThoughtsTask : BaseTask<TaskProgress<GatherYourThoughtsTask>, IItem>
	{
		public class Frame
		{
			private string _clueId;

			public Frame()
			{
			}

			[JsonIgnore]
			public Item Clue { get; set; }

			public string ClueId
			{
				get
				{
					return Clue != null ? Clue.Id : _clueId;
				}
				set
				{
					_clueId = value;
				}
			}
		}

		private int _badges;

		public GatherYourThoughtsTask()
		{
			Frames = new List<Frame>();
			StartImmediately = true;
		}

		#region implemented abstract members of BaseTask

		[JsonIgnore]
		public override Episode Episode
		{
			get
			{
				return base.Episode;
			}
			set
			{
				// The base setter runs first, so prerequisites and ids are resolved before the
				// frames look up their clues.
				base.Episode = value;

				foreach (Frame frame in Frames)
				{
					frame.Clue = Episode.FindItem<Clue>(frame.ClueId);
				}
			}
		}


		#endregion


		public List<Frame> Frames { get; set; }

		public string GetFrameLocaKey(int frameIndex)
		{
			// With several frames each gets its own key, e.g. "ep1.gyt.frame.1"; with a single
			// frame the lowered complete id is used.
			return (Frames.Count > 1 ? string.Format("{0}.frame.{1}", CompleteId, frameIndex) : CompleteId).ToLower();
		}

		public Sprite GetFrameSprite(int frameIndex)
		{
			return Episode.Data.IconsDictionary[Frames[frameIndex].ClueId];
		}

		[JsonIgnore]
		public string QuestionLocaKey
		{
			get
			{
				return string.Format("{0}.question", CompleteId).ToLower();
			}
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

		public override bool StartImmediately { get; set; }

		public string GetConclusionLocaKey(string taskId)
		{
			return string.Format("{0}.selected.{1}", CompleteId, taskId);
		}
	}
}
