using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using MoodType = Alsanor.HiddenGame.Model.Player.Setting.Speaker.MoodType;

namespace Alsanor.HiddenGame.Model.Characters
{
	/// <summary>
	/// Where a character's parts sit: the front and back bodies and the head of each mood.
	/// </summary>
	[Serializable]
	public class CharacterConfig
	{
		[Serializable]
		public class MoodLayerLayout
		{
			public MoodType Mood;
			public LayerLayout Layout;
		}

		public LayerLayout Front;
		public LayerLayout Back;
		public List<MoodLayerLayout> MoodLayers = new List<MoodLayerLayout>();
	}
}
