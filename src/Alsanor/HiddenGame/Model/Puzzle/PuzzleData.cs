/*
 * ScriptableObject holding a puzzle's config string and its sprites, with sprites found by their
 * Unity object name through a cached dictionary.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class PuzzleData : ScriptableObject {
        public string Config;
		[SerializeField]
		private List<Sprite> _sprites = new List<Sprite>();
		private Dictionary<string, Sprite> _spritesDictionary;

		public void SetSprites(List<Sprite> sprites)
		{
			this._sprites = sprites;
			this._spritesDictionary = null;
		}
		/// <summary>
		/// Rebuilt only when the cache is null, which SetSprites ensures; null sprites are skipped
		/// and a duplicate name keeps the last sprite.
		/// </summary>
		public Dictionary<string, Sprite> SpritesDictionary {
			get {
				if (_spritesDictionary == null) {
					_spritesDictionary = new Dictionary<string, Sprite>();
					foreach (var go in from i in _sprites where i != null select i) {
						_spritesDictionary[go.name] = go;
					}
				}
				return _spritesDictionary;
			}
		}
    }
}
