using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Controller.HO;
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Service.HiddenObject
{
	/// <summary>
	/// Sets up the HO round of the HO tutorial: as the normal round, but an object the tutorial
	/// points at (TUTORIAL_OBJECT_IDS) is made the first object to find when the scene has one, so
	/// it is active from the start.
	/// </summary>
	public class TutorialHOInitGameCommand : HOInitGameCommand
	{
		/// <summary>
		/// The objects TutorialComponentHOScene prefers to point at.
		/// </summary>
		public static readonly string[] TUTORIAL_OBJECT_IDS = { "koala", "redrose" };

		protected override void ProcessObjectsToFind(List<HOContainer> hiddenObjectsSet)
		{
			base.ProcessObjectsToFind(hiddenObjectsSet);

			// The base draw removes drawn objects from the pool, so hiddenObjectsSet now holds the
			// objects left out.
			List<HOContainer> toFind = HOGameModel.HiddenObjectsToFind;
			int index = toFind.FindIndex(IsTutorialObject);
			if (index < 0)
			{
				HOContainer leftOut = hiddenObjectsSet.Find(IsTutorialObject);
				// Clues come last, so the first entry is a drawn object unless there are none.
				if (leftOut == null || toFind.Count == 0 || toFind[0] is ClueContainer)
				{
					return;
				}
				toFind[0] = leftOut;
				index = 0;
			}

			HOContainer tutorialObject = toFind[index];
			toFind.RemoveAt(index);
			toFind.Insert(0, tutorialObject);
		}

		private static bool IsTutorialObject(HOContainer container)
		{
			return container != null && Array.IndexOf(TUTORIAL_OBJECT_IDS, container.Id) >= 0;
		}
	}
}
