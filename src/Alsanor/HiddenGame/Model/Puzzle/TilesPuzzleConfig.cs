/*
 * Tile puzzle setup: grid width and height plus the tiles, which are the only fields here that
 * JSON reads or writes.
 */
using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using LitJson;

namespace Alsanor.HiddenGame.Model.Puzzle {
    [Serializable]
    public class TilesPuzzleConfig : PuzzleConfig
    {
		public int Width;
		public int Height;
		public List<RotatingTile> Tiles = new List<RotatingTile>();
		
        /// <summary>
        /// Columns, EndTiles, FindPath and ConnectEdges are skipped by JSON, so a loaded config
        /// holds 1, an empty list and false until code sets them.
        /// </summary>
        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
		public int Columns = 1;

        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
		public List<RotatingTile> EndTiles = new List<RotatingTile>();

        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
        public bool FindPath;

        [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
        public bool ConnectEdges;
    }
}
