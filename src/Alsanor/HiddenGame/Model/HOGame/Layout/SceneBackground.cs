using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// The layered background art of a scene, loaded from the scene's background bundle as the
	/// asset named "{episodeId}.{sceneId}". Blocker layers cover the part of the scene that is
	/// open only once the scene is expanded.
	/// </summary>
	public class SceneBackground : ScriptableObject
	{
		[SerializeField]
		private List<LayerSprite> _backgroundLayerSprites = new List<LayerSprite>();
		[SerializeField]
		private List<LayerSprite> _blockerLayerSprites = new List<LayerSprite>();

		/// <summary>
		/// The scene's complete id "{episodeId}.{sceneId}", which is the asset's name.
		/// </summary>
		public string SceneId
		{
			get { return name; }
		}

		public IEnumerable<LayerSprite> BackgroundLayerSprites
		{
			get { return _backgroundLayerSprites; }
		}

		public IEnumerable<LayerSprite> BlockerLayerSprites
		{
			get { return _blockerLayerSprites; }
		}

		public IEnumerable<LayerSprite> AllSprites
		{
			get { return _backgroundLayerSprites.Concat(_blockerLayerSprites); }
		}

		/// <summary>
		/// The scene id without the episode prefix, e.g. "scene1" for "oberon_part1.scene1".
		/// </summary>
		public string GetSceneIdWithoutEpisodeId()
		{
			string sceneId = SceneId;
			int dot = sceneId.LastIndexOf('.');
			return dot < 0 ? sceneId : sceneId.Substring(dot + 1);
		}

		/// <summary>
		/// Size in pixels of the area the background layers cover.
		/// </summary>
		public Vector2 GetSize()
		{
			return BackgroundLayerSprites.GetSize();
		}
	}
}
