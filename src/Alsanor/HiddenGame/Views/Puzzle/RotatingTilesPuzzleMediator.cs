/*
 * Drives the rotating-tiles puzzle. Tile clicks from the view are forwarded with the stored config
 * as rotate requests. When the rotation-completed signal arrives, the winning tiles are
 * highlighted and the game ends through the base mediator.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Puzzle;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class RotatingTilesPuzzleMediator : BasePuzzleMediator<RotatingTilesPuzzleView, TilesPuzzleConfig>
    {
        [Inject]
        public PuzzleRotateTileSignal PuzzleRotateTileSignal { get; set; }
        [Inject]
        public PuzzleRotateTileCompletedSignal PuzzleRotateTileCompletedSignal { get; set; }

        private TilesPuzzleConfig _config;

        public override void OnRegister()
        {
            base.OnRegister();
            PuzzleRotateTileCompletedSignal.AddListener(HandleRotateTilePuzzleCompleted);
            View.TileClickedSignal.AddListener(HandleTileClicked);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            PuzzleRotateTileCompletedSignal.RemoveListener(HandleRotateTilePuzzleCompleted);
        }

        protected override void SetupPuzzleView(PuzzleConfig config, Dictionary<string, Sprite> sprites)
        {
            base.SetupPuzzleView(config, sprites);
            // The base passes a general PuzzleConfig, which is cast here and kept for every click.
            // Until setup runs, clicks dispatch a null config.
            _config = (TilesPuzzleConfig)config;
        }

        private void HandleTileClicked(RotatingTile tile)
        {
            PuzzleRotateTileSignal.Dispatch(tile, _config);
        }

        private void HandleRotateTilePuzzleCompleted(List<RotatingTile> tiles)
        {
            View.HighlighCompletedTiles(tiles);
            EndGame();
        }
    }
}
