// Stand-in for Unity's LayerMask (engine not available here): a bit mask of layers, and the layer names of the game's project.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A bit mask of layers; converts to and from int.
	/// </summary>
	public struct LayerMask
	{
		/// <summary>
		/// Unity's built-in layers and the ones the game names ("Game", "GameBackground").
		/// </summary>
		private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
			{ "Game", 8 },
			{ "GameBackground", 9 },
		};

		private int _mask;

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask._mask = intVal;
			return mask;
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask._mask;
		}

		/// <summary>
		/// The layer index of the named layer, or -1 when there is no such layer.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
