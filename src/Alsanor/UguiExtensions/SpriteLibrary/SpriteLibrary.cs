/*
 * Looks up sprites by name, ignoring case, from a serialized list. The dictionary is built on
 * first access. SetSpriteList drops it, so the next lookup rebuilds it from the new list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Alsanor.UguiExtensions.SpriteLibrary {

  public class SpriteLibrary : MonoBehaviour {
    [SerializeField]
    private List<Sprite> _listSprites;
    private Dictionary<string, Sprite> _sprites;

    private Dictionary<string, Sprite> sprites { get { if (_sprites == null) { CreateDictionary(); } return _sprites; } }


    public Sprite this[string spriteName] {
      get {
        // An unknown name returns null instead of throwing.
        return Contains(spriteName) ? sprites [spriteName] : null;
      }
    }


    public bool Contains(string spriteName) {
      return sprites.ContainsKey(spriteName);
    }

    public void SetSpriteList(List<Sprite> sprites) {
      _listSprites = sprites;
      _sprites = null;
    }

    private void CreateDictionary() {
      _sprites = new Dictionary<string, Sprite>(StringComparer.OrdinalIgnoreCase);
      foreach (Sprite sprite in _listSprites) {
        if (sprite != null) {
          // Null entries are skipped. Add throws if two sprites have names that differ only by
          // case.
          _sprites.Add(sprite.name, sprite);
        }
      }
    }

  }
}
