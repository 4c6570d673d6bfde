using System;
using System.Linq;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// One hidden object of a scene layout. Its Id is the name of its object under the scene's
	/// root (for clues "clue_{clueId}" with optional "-animation:..." / "-coveredBy:..." parts, see
	/// HOConstants.REGEX_CLUE_LAYER).
	/// </summary>
	[Serializable]
	public class HOContainer
	{
		public string Id;

		/// <summary>
		/// Layout of the object's item layer; a hint points at its origin.
		/// </summary>
		public LayerLayout ItemLayer;

		/// <summary>
		/// The tap area, set by the HO scene once the layout is in place; disabled while the object
		/// is not active.
		/// </summary>
		[NonSerialized]
		public PolygonCollider2D Collider;
	}

	public static class HOContainerExtensions
	{
		/// <summary>
		/// True when no slot holds an object any more.
		/// </summary>
		public static bool IsEmpty(this HOContainer[] slots)
		{
			return slots.All(slot => slot == null);
		}
	}
}
