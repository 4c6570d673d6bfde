using System;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Data
{
	/// <summary>
	/// The episode map: its picture and where the scene buttons sit on it, one per scene in order.
	/// </summary>
	[Serializable]
	public class EpisodeMapData
	{
		public Sprite map;
		public Vector3[] sceneButtonPositions = new Vector3[0];
	}
}
