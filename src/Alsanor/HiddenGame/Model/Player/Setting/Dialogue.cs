using System.Collections.Generic;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	/// <summary>
	/// A task's start or complete dialogue: its lines and the background it is shown on (a scene
	/// id shows that scene's background, any other name a picture from Resources).
	/// </summary>
	public class Dialogue
	{
		/// <summary>
		/// "{episodeId}.{taskId}.dialogue_start" or "….dialogue_complete", set by the task.
		/// </summary>
		public string Id { get; set; }

		public string Background { get; set; }

		public List<DialogueLine> Lines { get; set; }

		public Dialogue()
		{
			Lines = new List<DialogueLine>();
		}

		/// <summary>
		/// The text key of a line: "{Id}.{index}".
		/// </summary>
		public string GetLineLocaKey(int index)
		{
			return string.Format("{0}.{1}", Id, index);
		}

		/// <summary>
		/// The choice made with option index (0 = A, 1 = B), as recorded in the episode progress
		/// and named by a line's ShowOnlyInCaseOfOption after the episode id, e.g.
		/// "{episodeId}.{taskId}.dialogue_start.a".
		/// </summary>
		public string GetOptionFormat(int index)
		{
			return string.Format("{0}.{1}", Id, (char) ('a' + index)).ToLower();
		}
	}
}
