using System.Collections.Generic;
using UnityEngine;
using MoodType = Alsanor.HiddenGame.Model.Player.Setting.Speaker.MoodType;

namespace Alsanor.HiddenGame.Model.Characters
{
	/// <summary>
	/// A character's art, loaded from the character bundle as the asset named like the speaker id.
	/// </summary>
	public class CharacterData : ScriptableObject
	{
		public CharacterConfig Config = new CharacterConfig();
		public Sprite FrontSprite;
		public Sprite BackSprite;

		/// <summary>
		/// One head per mood, in the order of MoodType (Normal first).
		/// </summary>
		[SerializeField]
		private List<Sprite> _moodSprites = new List<Sprite>();

		/// <summary>
		/// The head for the mood; the Normal head where the mood has none.
		/// </summary>
		public Sprite GetSpriteForMood(MoodType mood)
		{
			int index = (int) mood;
			if (index >= 0 && index < _moodSprites.Count && _moodSprites[index] != null)
			{
				return _moodSprites[index];
			}
			return _moodSprites.Count > 0 ? _moodSprites[0] : null;
		}
	}
}
