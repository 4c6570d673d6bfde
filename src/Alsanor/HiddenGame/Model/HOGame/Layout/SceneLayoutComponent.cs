using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// The hidden objects and clues of a scene layout.
	/// </summary>
	[Serializable]
	public class SceneLayout
	{
		public List<Spot> Spots = new List<Spot>();
		public List<ClueContainer> ClueContainers = new List<ClueContainer>();
	}

	/// <summary>
	/// Sits on the root (tag HO_SCENE_ROOT) of an HO scene and carries its layout.
	/// </summary>
	public class SceneLayoutComponent : MonoBehaviour
	{
		public SceneLayout sceneLayout = new SceneLayout();
	}
}
