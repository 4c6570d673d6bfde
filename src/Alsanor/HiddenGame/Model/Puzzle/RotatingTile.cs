/*
 * Puzzle tile with a layout, a rotation in quarter turns and edge connection points; the rotation
 * and the tile index, which is -1 unless given to the constructor, are neither read from nor
 * written to JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Model.Puzzle {
    [Serializable]
    public class RotatingTile {
        public LayerLayout Layout;

        public bool IsEndPoint;
        
        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
	    public Rotation CurrentRotation;
        
        public bool ShouldBeRotatedCorrectly = true;
        
        public List<int> EdgeConnectionPoints = new List<int>();

        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
        public int TileIndex = -1;

        public RotatingTile() { }

	    public RotatingTile(LayerLayout layerLayout, int tileIndex) {
		    Layout = layerLayout;
		    TileIndex = tileIndex;
	    }

        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
        public IEnumerable<int> RotatedEdgeConnectionPoints
        {
            get
            {
                // Computed lazily on each enumeration, so it reflects the rotation at that moment:
                // at Right, points 0 and 3 become 1 and 0.
                return EdgeConnectionPoints.Select(e => GetRotatedValue(e));
            }
        }

        public void Rotate(int delta) {
            CurrentRotation = (Rotation) GetRotatedValue(delta);
        }

        public int GetRotatedValue(int delta) {
            // Adds delta to the current quarter turns modulo the enum count of 4, e.g. Left (3)
            // plus 2 gives 1, Right. C#'s % keeps the sign, so the result lies in 0 to 3 only for
            // non-negative sums.
            return ((int) CurrentRotation + delta) % Enum.GetValues(typeof(Rotation)).Length;
        }

        public enum Rotation {
            Up = 0,
            Right = 1,
            Down = 2,
            Left = 3
        }
    }
}
