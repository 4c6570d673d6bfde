using System;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// A hidden object that is a task's clue.
	/// </summary>
	[Serializable]
	public class ClueContainer : HOContainer
	{
		/// <summary>
		/// Item id of the object lying over the clue; cleared when that object is found.
		/// </summary>
		public string CoveredBy;
	}
}
