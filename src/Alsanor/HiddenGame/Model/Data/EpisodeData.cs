using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Data
{
	/// <summary>
	/// An episode's art, loaded from the bundle "{episodeId}.episode_data": the icons of its items
	/// and clues and its map.
	/// </summary>
	public class EpisodeData : ScriptableObject
	{
		[SerializeField]
		private List<Sprite> _icons = new List<Sprite>();
		private Dictionary<string, Sprite> _iconsDictionary;

		public EpisodeMapData EpisodeMapData = new EpisodeMapData();

		/// <summary>
		/// The icons by sprite name (the item or clue id), case-insensitive; built on first read.
		/// </summary>
		public Dictionary<string, Sprite> IconsDictionary
		{
			get
			{
				if (_iconsDictionary == null)
				{
					_iconsDictionary = new Dictionary<string, Sprite>(StringComparer.OrdinalIgnoreCase);
					foreach (Sprite icon in _icons)
					{
						if (icon != null)
						{
							_iconsDictionary[icon.name] = icon;
						}
					}
				}
				return _iconsDictionary;
			}
		}

		/// <summary>
		/// Destroys the icons and the map and forgets them.
		/// </summary>
		public void Clear()
		{
			foreach (Sprite icon in _icons)
			{
				if (icon != null)
				{
					icon.DestroyAsset();
				}
			}
			_icons.Clear();
			_iconsDictionary = null;

			if (EpisodeMapData != null && EpisodeMapData.map != null)
			{
				EpisodeMapData.map.DestroyAsset();
				EpisodeMapData.map = null;
			}
		}
	}
}
