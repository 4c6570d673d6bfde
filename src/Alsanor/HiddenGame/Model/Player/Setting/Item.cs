/*
 * Base for episode items keyed by an id stored with spaces removed and in lower case. Links each
 * item to its Episode, builds an episode-qualified id, and finds the icon Sprite on first use,
 * first in the episode's icon dictionary and then in Resources.
 */
using System;
using LitJson;
using UnityEngine;

using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Model.Player.Setting {

	[Serializable]
	public abstract class Item : IdBased, EpisodeObject, IItem {

		public Item() {}

		public Item(Episode episode) : this() {
			Episode = episode;
		}

		public Item(Episode episode, string id) : this(episode) {
			Id = id;
		}

		[JsonIgnore]
		public virtual string CompleteId {
			get {
				// Episode must be set; with episode id "ep1" and item id "key" the result is
				// "ep1.key".
				DesignByContract.Check.Require(Episode != null);
				return string.Format("{0}.{1}", Episode.Id, Id);
			}
		}

		private string _id;
		public string Id {
			get { return _id; }
			// "Old Key" is stored as "oldkey"; null stays null.
			set { _id = value != null ? value.Replace(" ", string.Empty).ToLower() : value; }
		}

		/// <summary>
		/// The Id of the Sprite - if it differs from item id.
		/// </summary>
		protected virtual string SpriteId {
			// Subclasses override this when the icon is named after something other than the item.
			get { return Id.ToLower(); }        
		}

		[JsonIgnore]
		public Episode Episode { get; set; }

		private Sprite _sprite;
		[JsonIgnore]
		public Sprite Sprite {
			get {
				// A found sprite is cached, but if both lookups fail the field stays null, so
				// every later read repeats both lookups and logs again.
				if (_sprite == null) {

					if (Episode != null && Episode.Data != null 
						&& Episode.Data.IconsDictionary != null && Episode.Data.IconsDictionary.ContainsKey(SpriteId)) {
						_sprite = Episode.Data.IconsDictionary[SpriteId];
					}
                    
					if (_sprite == null) {
						AlsanorDebug.Log(string.Format("ItemSprite not found in EpisodeData.IconsDictionary {0}, will try to get it from Resources", SpriteId));
						_sprite = Resources.Load<Sprite>(DataConstants.GetDefaultTaskIconsPath(SpriteId));
					}

					if (_sprite == null) {
						AlsanorDebug.LogWarning("ItemSprite also not found in Resources! Tried to load from path: " + DataConstants.GetDefaultTaskIconsPath(SpriteId));
					}
				}
				return _sprite;
			}
			// Assigning null clears the cache and makes the next read look the sprite up again.
			set { _sprite = value; }
		}

		public override string ToString() {
			return string.Format("{0}: Id={1}", GetType().Name, Id);
		}
	}
}
