/*
 * Rotating-tiles variant. It parses the JSON config, then makes one pass over the tiles. The pass
 * numbers each tile, gives it a random nonzero starting rotation, and derives FindPath,
 * ConnectEdges, EndTiles and the column count. It then dispatches the prepared config with the
 * sprites.
 */
using System;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame;
using Alsanor.HiddenGame.Util;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class InitRotatingTilesPuzzleCommand : InitBasePuzzleSceneCommand
    {
        protected override Puzzle Puzzle => ((RotatingTilesPuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<TilesPuzzleConfig>(puzzleData.Config);

            RotatingTile prevTile = null;

            for (int index = 0; index < puzzleConfig.Tiles.Count; index++)
            {
                var currentTile = puzzleConfig.Tiles[index];
                // TileIndex is the list position; PuzzleRotateTileCommand combines it with Columns
                // to locate neighbours.
                currentTile.TileIndex = index;

                // Never start unrotated, so skip 0
                currentTile.Rotate(UnityEngine.Random.Range(1, Enum.GetValues(typeof(RotatingTile.Rotation)).Length));

                if (!currentTile.ShouldBeRotatedCorrectly)
                {
                    // One tile that need not face Up is enough to switch the whole puzzle into
                    // path mode.
                    puzzleConfig.FindPath = true;
                }

                if (!currentTile.EdgeConnectionPoints.IsNullOrEmptyList())
                {
                    puzzleConfig.ConnectEdges = true;
                    // Only tiles that have edge connection points can become end tiles; the rotate
                    // command later reads EndTiles[0] and EndTiles[1].
                    if (currentTile.IsEndPoint)
                    {
                        puzzleConfig.EndTiles.Add(currentTile);
                    }
                }

                // prevTile is set only from the first tile, so every later tile is compared with
                // the first tile's row.
                if (prevTile == null)
                {
                    prevTile = currentTile;
                }
                else if ((int)prevTile.Layout.CenterY == (int)currentTile.Layout.CenterY)
                {
                    // Counts the tiles after the first whose truncated CenterY equals the first
                    // tile's. Example: a first row of four tiles adds 3 to whatever Columns value
                    // the JSON supplied.
                    puzzleConfig.Columns++;
                }
            }

            SetupPuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary);
        }
    }
}
