/*
 * Rotates the injected tile one step and checks whether the puzzle is solved; if so, it dispatches
 * the completion signal with the tiles that solved it. Edge-connecting puzzles are solved when a
 * depth-first search links the first end tile to the second through tiles whose rotated connection
 * points meet. Otherwise every tile flagged ShouldBeRotatedCorrectly has to face Up. Neighbours
 * are found by index arithmetic on a row-major grid of Config.Columns columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Puzzle;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class PuzzleRotateTileCommand : Command
    {
        /// <summary>
        /// Only opposite sides match. Example: 13 means leaving through the left edge (3) reaches a
        /// neighbour whose rotated points include its right side (1), and 2 pairs a bottom exit
        /// with the neighbour's top.
        /// </summary>
        public static readonly int[] TILE_CONNECTIONS =
        {
            // connection * 10 + edge where edge is [0, 1, 2, 3] = [top,right,bottom,left]
            2,
            20,
            13,
            31,
        };
        [Inject]
        public RotatingTile Tile { get; set; }

        [Inject]
        public TilesPuzzleConfig Config { get; set; }

        [Inject]
        public PuzzleRotateTileCompletedSignal PuzzleRotateTileCompletedSignal { get; set; }

        public override void Execute()
        {
            Tile.Rotate(1);

            CheckIfCompleted();
        }

        void CheckIfCompleted()
        {
            bool solved = false;
            List<RotatingTile> solvedPath = null;
            if (Config.ConnectEdges)
            {
                // Requires at least two end tiles, and only the first two are searched between;
                // the new list doubles as the visited set and as the reported path.
                solved = FindPath(Config.EndTiles[0], Config.EndTiles[1], solvedPath = new List<RotatingTile>());
            }
            else
            {
                // An empty selection counts as solved, because All returns true for an empty list.
                solvedPath = Config.Tiles.Where(t => t.ShouldBeRotatedCorrectly).ToList();
                solved = solvedPath.All(t => t.CurrentRotation == RotatingTile.Rotation.Up);
            }

            if (solved)
            {
                PuzzleRotateTileCompletedSignal.Dispatch(solvedPath);
            }
        }

        /// <summary>
        /// Depth-first search that marks tiles in alreadyWalked and never removes them on
        /// backtracking. On success the list therefore also holds dead-end branches visited before
        /// the end point was reached.
        /// </summary>
        bool FindPath(RotatingTile connectedTile, RotatingTile endPoint, List<RotatingTile> alreadyWalked)
        {
            if (ReferenceEquals(connectedTile,endPoint))
            {
                alreadyWalked.Add(endPoint);
                return true;
            }
            else
            {
                alreadyWalked.Add(connectedTile);
                var rotatedEdgeConnectionPoints = connectedTile.RotatedEdgeConnectionPoints;
                foreach (int edge in rotatedEdgeConnectionPoints)
                {
                    var tile = GetConnectedTile(edge, connectedTile.TileIndex);

                    if (tile != null && !alreadyWalked.Contains(tile))
                    {
                        if(FindPath(tile, endPoint, alreadyWalked))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the neighbour beyond the given edge only if that neighbour has a rotated point
        /// facing back; the tile's own connection comes from the caller's rotated points.
        /// </summary>
        RotatingTile GetConnectedTile(int edge, int tileIndex)
        {
            int delta = GetDelta(edge);

            // Not possible
            if ((delta == 1 && tileIndex % Config.Columns == Config.Columns-1)
                || (delta == -1 && tileIndex % Config.Columns == 0))
                return null;

            // Profit
            int index = tileIndex + GetDelta(edge);
            // Up and down moves past the grid fall outside the list and are rejected here.
            if (index >= 0 && index < Config.Tiles.Count)
            {
                var currentTile = Config.Tiles[index];
                foreach (int connection in currentTile.RotatedEdgeConnectionPoints)
                {
                    if (TILE_CONNECTIONS.Contains(connection*10+edge))
                        return currentTile;
                }
            }

            // Too bad
            return null;
        }

        /// <summary>
        /// Row-major offsets. Example: with 4 columns, tile 5 has up 1, right 6, down 9 and left 4;
        /// any other edge value throws.
        /// </summary>
        int GetDelta(int edge)
        {
            switch (edge)
            {
                case 0:
                    return -Config.Columns;
                case 1:
                    return 1;
                case 2:
                    return Config.Columns;
                case 3:
                    return -1;
                default:
                    throw new ArgumentException("Only edges from 0-3 possible, not: " + edge);
            }
        }
    }
}
