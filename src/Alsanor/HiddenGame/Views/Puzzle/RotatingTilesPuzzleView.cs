/*
 * Builds the rotating-tiles board: one image per config tile under the tiles container, turned to
 * its starting rotation and made clickable. A button-to-tile map serves both click lookup and the
 * final dimming. Each allowed click turns the image one step, dispatches the tile and plays one of
 * three rotation sounds.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class RotatingTilesPuzzleView : BasePuzzleView<TilesPuzzleConfig>
    {
        /// <summary>
        /// This is the number of degrees per rotation step about z. For example, a tile with
        /// CurrentRotation 2 starts at -180.
        /// </summary>
        private const int ROTATE_BY = -90;
        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }
        [SerializeField]
        private Transform _tilesContainer;
        [SerializeField]
        private PuzzleTutorialPanel _tilesTutorialPanel;
        [SerializeField]
        private PuzzleTutorialPanel _tilesPathTutorialPanel;

        internal Signal<RotatingTile> TileClickedSignal = new Signal<RotatingTile>();

        private Dictionary<Button, RotatingTile> buttonTilesDict = new Dictionary<Button, RotatingTile>();

        public override void SetupPuzzleView(TilesPuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor)
        {
            this.scaleFactor = scaleFactor;
            // SelectTutorial runs first, so the unused tutorial panel is destroyed before the
            // board is built.
            SelectTutorial(config);
            SetBackground(config, sprites);
            foreach (RotatingTile tile in config.Tiles)
            {
                Image image = CreateGameObjectAndAttachImage(tile.Layout, sprites, _tilesContainer);
                image.rectTransform.Rotate(0, 0, ROTATE_BY * (int)tile.CurrentRotation);
                Button button = image.gameObject.AddComponent<Button>();
                // Each loop iteration has its own button variable, so the lambda reports the
                // button it was attached to.
                button.onClick.AddListener(() => HandleTileClicked(button));
                buttonTilesDict[button] = tile;
            }
        }

        public void HighlighCompletedTiles(List<RotatingTile> tiles)
        {
            foreach (KeyValuePair<Button, RotatingTile> button in buttonTilesDict)
            {
                // Tiles missing from the completed list are dimmed by halving their alpha, for
                // example from 1 to 0.5. Listed tiles keep their colour.
                if (false == tiles.Contains(button.Value))
                {
                    Image image = button.Key.GetComponent<Image>();
                    Color color = image.color;
                    image.color = new Color( color.r, color.g, color.b, color.a * 0.5f);
                }
            }
        }

        private void SelectTutorial(TilesPuzzleConfig config)
        {
            // When ConnectEdges is true, the path tutorial is kept and the plain tiles tutorial is
            // destroyed; otherwise the reverse happens. DestroyImmediate removes the object within
            // the same frame.
            if (true == config.ConnectEdges)
            {
                DestroyImmediate(_tilesTutorialPanel.gameObject);
            }
            else
            {
                DestroyImmediate(_tilesPathTutorialPanel.gameObject);
            }
        }

        private void HandleTileClicked(Button button)
        {
            // TapEnabled comes from the base view. While it is false, clicks neither rotate the
            // image nor dispatch the tile.
            if (TapEnabled)
            {
                Image image = button.GetComponent<Image>();
                image.rectTransform.Rotate(0, 0, ROTATE_BY);
                TileClickedSignal.Dispatch(buttonTilesDict[button]);
                PlayRotateSound();
            }
        }

        private void PlayRotateSound()
        {
            // Dropping the last character gives "rotate_{0}". Random.Range(1, 4) on ints excludes
            // 4, so the sound is rotate_1, rotate_2 or rotate_3.
            string soundBase = "rotate_1".Substring(0, "rotate_1".Length - 1) + "{0}";
            PlaySFXSignal.Dispatch(string.Format(soundBase, Random.Range(1, 4)));
        }
    }
}
