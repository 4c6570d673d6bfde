using System;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// A place in the scene with alternative objects; one of them is drawn when the spot's set is
	/// used at the scene's mastery.
	/// </summary>
	[Serializable]
	public class Spot
	{
		public int Set;
		public SpotType Type;
		public List<HOContainer> HOContainers = new List<HOContainer>();
	}
}
