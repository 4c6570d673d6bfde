/*
 * Implements a scratch-off puzzle in which swipe tiles are covered by a low-resolution alpha mask
 * that the pointer erases with a brush. SetupPuzzleView builds the mask, the sampled brush and one
 * alpha-mask material per tile, and it must run before any painting. While the puzzle is started
 * and the pointer is down, Update turns the pointer position into mask coordinates and stamps the
 * brush through Paint. ApplyChanges then uploads the mask and dispatches the fraction of cleared
 * pixels through ProgressSignal. _swipeMaskColorData is the shared state: Paint lowers its alpha,
 * and ApplyChanges copies it into the texture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Puzzle;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;


namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class SwipePuzzleView : BasePuzzleView<SwipePuzzleConfig>
    {
        public Signal<float> ProgressSignal = new Signal<float>();

        [SerializeField]
        private Transform _swipeContainer;

        [SerializeField]
        [Range (1, 1000)]
        private int _brushSize = 32;

        [SerializeField]
        private Texture2D _brush;

        /// <summary>
        /// The mask has one texel per ten layout units, which keeps per-frame SetPixels and Apply
        /// cheap.
        /// </summary>
        private float _swipeMaskTextureScale = 0.1f;
        private Texture2D _swipeMaskTexture;

        private Color[] _swipeMaskColorData;
        private Rect _swipeBounds;
        private float[] _brushAlphaData;

        [SerializeField]
        private int _minPaintPositionDelta = 2;
        [SerializeField]
        private int _paintDistance = 10;
        [SerializeField]
        private float _alphaTolerance = 0.01f;

        private bool _swipeEnabled;
        private bool _swiping;
        private int _progress;
        private float _total;

        /// <summary>
        /// This factor converts screen pixels to mask texels. With a reference width of 2048 on a
        /// 1024-pixel screen it is 0.2, so pointer x 500 becomes texel 100.
        /// </summary>
        private float _inputToTexturePosition;

        /// <summary>
        /// This far-off sentinel means "no previous stamp": Update skips interpolation, and the
        /// first Paint of a stroke always passes the minimum-distance check.
        /// </summary>
        private static readonly Vector2 ZERO_POSITION = new Vector2 (-10000f, -10000f);
        private Vector2 _lastPaintPosition = ZERO_POSITION;

        private const string PATH_ALPHAMASK = "Art/Materials/AlphaMask";
        private const string ALPHA_TEX = "_AlphaTex";

        public override void SetupPuzzleView (SwipePuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor)
        {
            this.scaleFactor = scaleFactor;
            this.SetBackground (config, sprites, null);
            // Brush and spacing sizes are divided by scaleFactor so they stay consistent with the
            // scaled reference resolution.
            _brushSize = (int)(_brushSize / scaleFactor);
            _paintDistance = (int)(_paintDistance / scaleFactor);

            _minPaintPositionDelta = Mathf.Min (1, (int)(_minPaintPositionDelta / scaleFactor));

            Vector2 referenceResolution = GetComponent<CanvasScaler> ().referenceResolution / scaleFactor;
            Rect absRect = GetComponent<RectTransform> ().rect;

            // For example, a reference size of 2048 by 1536 gives a 204-texel width, and the
            // height follows the rect's aspect ratio, giving 153.
            int uiTextureWidth = (int)(referenceResolution.x * _swipeMaskTextureScale);
            int uiTextureHeight = (int)(uiTextureWidth * absRect.height / absRect.width);

            float swipeMinX = config.SwipeTiles.Select (tile => tile.TopLeft.x).Min ();
            float swipeMinY = config.SwipeTiles.Select (tile => tile.BottomLeft.y).Min ();
            Vector2 swipeMin = new Vector2 (swipeMinX, swipeMinY);

            float swipeMaxX = config.SwipeTiles.Select (tile => tile.TopLeft.x).Max ();
            float swipeMaxY = config.SwipeTiles.Select (tile => tile.TopLeft.y).Max ();
            Vector2 swipeMax = new Vector2 (swipeMaxX, swipeMaxY);

            int lastTileWidth = config.SwipeTiles[config.SwipeTiles.Count - 1].Width;

            _inputToTexturePosition = referenceResolution.x / Screen.width * _swipeMaskTextureScale;

            // Layout coordinates are centred on the origin, so adding half the texture size moves
            // them into texture space. The width runs from the leftmost tile edge to the largest
            // TopLeft.x plus the last tile's width.
            _swipeBounds = new Rect (Mathf.Floor (swipeMin.x * _swipeMaskTextureScale + uiTextureWidth / 2f), // map from absolute to UI texture coords
                                    Mathf.Floor (swipeMin.y * _swipeMaskTextureScale + uiTextureHeight / 2f),
                                    Mathf.Ceil ((swipeMax.x + lastTileWidth - swipeMin.x) * _swipeMaskTextureScale),
                                    Mathf.Ceil ((swipeMax.y - swipeMin.y) * _swipeMaskTextureScale));
            // Every texel inside the bounds counts toward the total, so progress is the share of
            // those texels cleared below _alphaTolerance.
            _total = _swipeBounds.width * _swipeBounds.height;

            PointerListener listener = _swipeContainer.GetComponent<PointerListener> ();
            listener.onDown.AddListener (StartSwipe);
            listener.onUp.AddListener (StopSwipe);

            Color[] brushColors = _brush.GetPixels ();
            // The brush texture is sampled nearest-neighbour down to _brushSize squared. A
            // 128-pixel brush at size 32 reads every fourth pixel.
            float meanBufferDimension = (float)_brush.width / (float)_brushSize;

            _brushAlphaData = new float[_brushSize * _brushSize];
            for(int i = 0; i < _brushAlphaData.Length; i++)
            {
                int x = i % _brushSize;
                int y = i / _brushSize;

                int brushIndex = (int)(x * meanBufferDimension) + (int)(y * meanBufferDimension) * _brush.width;
                _brushAlphaData[i] = brushColors[brushIndex].a;
            }

            // 204 by 153 becomes a 256 by 256 texture, and only the lower-left block covering the
            // swipe bounds is ever written.
            int texWidth = Mathf.NextPowerOfTwo (uiTextureWidth);
            int texHeight = Mathf.NextPowerOfTwo (uiTextureHeight);

            _swipeMaskTexture = new Texture2D (texWidth, texHeight);

            _swipeMaskColorData = new Color[(int)_swipeBounds.width * (int)_swipeBounds.height];
            for (int i = 0; i < _swipeMaskColorData.Length; i++)
            {
                _swipeMaskColorData[i] = Color.black;
            }

            // The bounds-sized block is written at texel (0,0), so the texture origin corresponds
            // to swipeMin. The tile offsets below rely on this.
            _swipeMaskTexture.SetPixels ( 0,
                                        0,
                                        (int)_swipeBounds.width,
                                        (int)_swipeBounds.height,
                                        _swipeMaskColorData);

            _swipeMaskTexture.Apply ();

            Material alphaMask = Resources.Load<Material> (PATH_ALPHAMASK);
            // This value is how much mask UV one layout unit covers.
            float swipeMaskTextureScaleX = _swipeMaskTextureScale / texWidth;
            float swipeMaskTextureScaleY = _swipeMaskTextureScale / texHeight;
            foreach (LayerLayout tile in config.SwipeTiles)
            {
                Image tileImage = CreateGameObjectAndAttachImage (tile, sprites, _swipeContainer);
                int textureWidth = tileImage.sprite.texture.width;
                int textureHeight = tileImage.sprite.texture.height;
                Rect spriteRect = tileImage.sprite.textureRect;

                Material mat = new Material (alphaMask);
                tileImage.material = mat;
                mat.SetTexture (ALPHA_TEX, _swipeMaskTexture);

                // Scaling by the sprite's full texture size makes one sprite pixel map to 0.1 mask
                // texel.
                float scaleX = textureWidth * swipeMaskTextureScaleX;
                float scaleY = textureHeight * swipeMaskTextureScaleY;
                mat.SetTextureScale (ALPHA_TEX, new Vector2 (scaleX, scaleY));

                // Removing the sprite's position in its texture puts UV zero at the sprite's own
                // origin. Adding the tile's distance from swipeMin places it on the mask, so a
                // tile 300 units right on a 256-wide texture is offset by about 0.117.
                float offsetX = -(spriteRect.x - tileImage.sprite.textureRectOffset.x) * swipeMaskTextureScaleX +
                                  (tile.TopLeft.x - swipeMin.x) * swipeMaskTextureScaleX;
                float offsetY = -(spriteRect.y - tileImage.sprite.textureRectOffset.y) * swipeMaskTextureScaleY + 
                                (tile.BottomLeft.y - swipeMin.y) * swipeMaskTextureScaleY;
                mat.SetTextureOffset (ALPHA_TEX, new Vector2 (offsetX, offsetY));
            }
        }

        public override void StartPuzzle ()
        {
            _swipeEnabled = true;
        }

        public override void ShowFinishedPuzzle (Action callback)
        {
            _swipeEnabled = false;
            base.ShowFinishedPuzzle (callback);
        }

        protected override void Update ()
        {
            if (_swipeEnabled && _swiping)
            {
                Vector2 mousePosition = Input.mousePosition * _inputToTexturePosition;

                // Fast drags are filled in with extra stamps spaced _paintDistance apart along the
                // movement direction before the final stamp at the pointer.
                if (_lastPaintPosition != ZERO_POSITION)
                {
                    Vector2 dir = (mousePosition - _lastPaintPosition).normalized * _paintDistance;
                    for (int i = 1; i < (mousePosition - _lastPaintPosition).magnitude / dir.magnitude; i++)
                    {
                        Paint (_lastPaintPosition + i * dir);
                    }
                }
                Paint (mousePosition);
                ApplyChanges ();
            }
        }

        /// <summary>
        /// The whole bounds block is re-uploaded and the progress fraction is sent every frame that
        /// painting happens.
        /// </summary>
        private void ApplyChanges ()
        {
            _swipeMaskTexture.SetPixels (0,
                                        0,
                                        (int)_swipeBounds.width,
                                        (int)_swipeBounds.height,
                                        _swipeMaskColorData);
            _swipeMaskTexture.Apply ();

            ProgressSignal.Dispatch (_progress / _total);
        }

        private void StartSwipe (PointerListener listener)
        {
            _swiping = true;
        }

        private void StopSwipe (PointerListener listener)
        {
            _swiping = false;
            // Resetting the sentinel keeps the next stroke from being joined to this one by
            // interpolation stamps.
            _lastPaintPosition = ZERO_POSITION;
        }

        public void Paint (Vector2 position)
        {
            // A stamp too close to the previous one is dropped, and the last stamp position is
            // left unchanged.
            if ((position - _lastPaintPosition).magnitude < _minPaintPositionDelta)
            {
                return;
            }

            // Despite the name, this is the brush's lower-left corner, found by subtracting half
            // the brush size from the position.
            int xCenter = (int)(position.x - _brushSize / 2f);
            int yCenter = (int)(position.y - _brushSize / 2f);

            int xx = Mathf.Clamp (xCenter, (int)_swipeBounds.xMin, (int)_swipeBounds.xMax);
            int yy = Mathf.Clamp (yCenter, (int)_swipeBounds.yMin, (int)_swipeBounds.yMax);

            // The brush square is clipped to the bounds. With brush 32, x 110 and xMin 100, the
            // corner is 94, drawing starts at 100, 26 columns are drawn, and brush columns 6 to 31
            // are used.
            int xWidth = Mathf.Max (0, Mathf.Min (xCenter - xx + _brushSize, (int)_swipeBounds.xMax - xx));
            int yWidth = Mathf.Max (0, Mathf.Min (yCenter - yy + _brushSize, (int)_swipeBounds.yMax - yy));

            int swipeRectOffsetX = (int)_swipeBounds.xMin;
            int swipeRectWidth = (int)_swipeBounds.width;
            int swipeOffsetY = (int)_swipeBounds.yMin;

            int progressIncrement = 0;
            for (int y = yy; y < yy + yWidth; y++)
            {
                for (int x = xx; x < xx + xWidth; x++)
                {
                    int index = x - swipeRectOffsetX + (y - swipeOffsetY) * swipeRectWidth;
                    // Texels already below the tolerance are skipped, so each texel adds to
                    // progress at most once, on the stamp that carries it across.
                    if (_swipeMaskColorData[index].a >= _alphaTolerance)
                    {
                        int dataIndex = (x - xCenter) + (y - yCenter) * _brushSize;
                        _swipeMaskColorData[index].a -= _brushAlphaData[dataIndex];
                        if (_swipeMaskColorData[index].a < _alphaTolerance)
                        {
                            progressIncrement++;
                        }
                    }
                }
            }
            _progress += progressIncrement;
            _lastPaintPosition = position;
        }
    }
}
