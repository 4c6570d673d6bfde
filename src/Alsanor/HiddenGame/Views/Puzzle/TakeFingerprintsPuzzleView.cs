/*
 * Lets the player rub away a cover layer to reveal hidden fingerprints, and reports how much of
 * each fingerprint is showing. During setup, every swipe tile and fingerprint image gets its own
 * copy of an alpha-mask material, and all of them share one small mask texture. While a pointer is
 * held down, Update stamps a brush into the mask's color array, and ApplyChanges uploads that
 * array and counts revealed texels inside each fingerprint. Once a fingerprint is marked
 * uncovered, its highlight view runs a take-fingerprint animation toward a HUD icon and dispatches
 * signals at each step. SetupPuzzleView must run before StartPuzzle, because painting needs the
 * mask, the brush data and the bounds it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Puzzle;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class TakeFingerprintsPuzzleView : BasePuzzleView<TakeFingerprintsPuzzleConfig>, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Resources path of the material that is copied once for each swipe tile and each
        /// fingerprint image.
        /// </summary>
        private const string PATH_ALPHAMASK = "Art/Materials/AlphaMask";
        /// <summary>
        /// Shader property on that material that receives the shared swipe mask texture.
        /// </summary>
        private const string ALPHA_TEX = "_AlphaTex";

        /// <summary>
        /// Dispatched once per still-covered fingerprint on every frame that is painted, with the
        /// fingerprint id and its revealed fraction from 0 to 1.
        /// </summary>
        public Signal<string, float> FingerprintProgressSignal = new Signal<string, float>();
        public Signal<string> FingerprintTakenSignal = new Signal<string>();
        public Signal TakeFingerprintAnimationFinished = new Signal();

        #region Editor References

        [SerializeField]
        private Transform _itemContainer;
        [SerializeField]
        private Transform _fingerprintContainer;
        [SerializeField]
        private Transform _swipeContainer;
        [SerializeField]
        private HighlightedFingerprintView _highlightedFingerprintView;
        [SerializeField]
        private TakeFingerprintsPuzzleHUDView _fingerprintsPuzzleHudView;

        #endregion

        #region Editor Properties

        /// <summary>
        /// Source shape of the brush, resampled into _brushAlphaData; GetPixels needs this texture
        /// to be readable.
        /// </summary>
        [SerializeField]
        private Texture2D _brush;

        /// <summary>
        /// Edge length of the square brush stamp in mask texels, after it is divided by the scale
        /// factor in setup.
        /// </summary>
        [Range(1, 1000)]
        [SerializeField]
        private int _brushSize = 32;

        /// <summary>
        /// Ratio of mask texels to layout units; 0.1 means one mask texel covers ten layout units.
        /// </summary>
        [SerializeField]
        private float _swipeMaskTextureScale = 0.1f;

        [SerializeField]
        private int _minPaintPositionDelta = 2;

        /// <summary>
        /// Spacing of the extra stamps that Update adds between two pointer samples, so that fast
        /// drags still leave a trail.
        /// </summary>
        [SerializeField]
        private int _paintDistance = 10;

        /// <summary>
        /// A mask texel counts as revealed once its alpha reaches 1 minus this value; with 0.01
        /// that means 0.99 or more.
        /// </summary>
        [SerializeField]
        private float _alphaTolerance = 0.01f;

        #endregion

        #region Internal Classes

        /// <summary>
        /// Per-fingerprint state; Bounds and pixel counts are in mask texel coordinates, not layout
        /// units.
        /// </summary>
        private class FingerprintData
        {
            public string Id;
            public bool Uncovered;
            public Rect Bounds;
            public int TotalPixels;
            public int UncoveredPixels;
            public Image Image;
            public HighlightedFingerprintView HighlightView;

            /// <summary>
            /// Fraction of the fingerprint's texels that are revealed, e.g. 30 of 40 gives 0.75; it
            /// is only as current as the last ApplyChanges.
            /// </summary>
            public float Progress
            {
                get
                {
                    return (float)UncoveredPixels / (float)TotalPixels;
                }
            }
        }

        #endregion
       
        /// <summary>
        /// Created in setup and shared by every tile material, so one upload per frame updates
        /// every masked image at once.
        /// </summary>
        private Texture2D _swipeMaskTexture;
        /// <summary>
        /// CPU copy of the painted area only, row-major with row length _swipeBounds.width; it is
        /// uploaded into the texture's lower-left corner.
        /// </summary>
        private Color[] _swipeMaskColorData;
        /// <summary>
        /// Painted region in mask texels, limited in setup to the texture size; it sets the index
        /// layout of _swipeMaskColorData.
        /// </summary>
        private Rect _swipeBounds;
        /// <summary>
        /// Brush alpha resampled to _brushSize by _brushSize, indexed as column plus row times
        /// _brushSize.
        /// </summary>
        private float[] _brushAlphaData;
        /// <summary>
        /// Converts screen pixels into mask texels, because Update multiplies Input.mousePosition
        /// by it.
        /// </summary>
        private float _inputToTexturePosition;
        
        private List<FingerprintData> _fingerprintData = new List<FingerprintData>();
        /// <summary>
        /// Position of the last stamp, or ZERO_POSITION when there is none, which turns off gap
        /// filling for the first sample of a drag.
        /// </summary>
        private Vector2 _lastPaintPosition = ZERO_POSITION;
        /// <summary>
        /// Non-null only between a pointer-down that arrives while swiping is enabled and the next
        /// pointer-up; Update paints only during that time.
        /// </summary>
        private PointerEventData _pointerEventData;
        private bool _swipeEnabled;
        /// <summary>
        /// Sentinel for "no previous stamp"; it lies far outside any mask, so Paint's
        /// minimum-distance check always passes for the first stamp.
        /// </summary>
        private static readonly Vector2 ZERO_POSITION = new Vector2(-10000,-10000);

        public override void SetupPuzzleView(TakeFingerprintsPuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor)
        {
            this.scaleFactor = scaleFactor;
            SetBackground(config, sprites);

            // The config values are for 4s resolution, so they need is scaled to the resolution we are currently using.
            _brushSize = (int)(_brushSize / scaleFactor);
            _paintDistance = (int)(_paintDistance / scaleFactor);
            _minPaintPositionDelta = Mathf.Min(1, (int)(_minPaintPositionDelta / scaleFactor));


            // Mask size comes from the reference width, and the height is taken from this rect's
            // aspect ratio, e.g. width 1000 with scale 0.1 gives 100 texels, and a 1000 by 750
            // rect gives a height of 75.
            Vector2 resolution = GetComponent<CanvasScaler>().referenceResolution / scaleFactor;
            Rect fakeBounds = GetComponent<RectTransform>().rect;

            int swipeMaskWidth = (int)(resolution.x * _swipeMaskTextureScale);
            int swipeMaskHeight = (int)(swipeMaskWidth * fakeBounds.height / fakeBounds.width);

            // With a reference width of 1000, a screen 2000 pixels wide and scale 0.1, one screen
            // pixel maps to 0.05 mask texels.
            _inputToTexturePosition = (resolution.x / Screen.width) * _swipeMaskTextureScale;

            // The swipe area's corner is the smallest tile TopLeft.x and the smallest
            // BottomLeft.y; the far corner uses the largest TopLeft values.
            Vector2 swipeMaskTopLeft = new Vector2(config.SwipeTiles.Min(tile => tile.TopLeft.x), config.SwipeTiles.Min(tile => tile.BottomLeft.y));
            Vector2 swipeMaskBottomRight = new Vector2(config.SwipeTiles.Max(tile => tile.TopLeft.x), config.SwipeTiles.Max(tile => tile.TopLeft.y));
            // The largest TopLeft.x is only a left edge, so the width of the last tile in the list
            // is added to reach the right side.
            int lastSwipeTileWidth = config.SwipeTiles[config.SwipeTiles.Count - 1].Width;

            // Global texture position (aligned to pixel) used to transform the texture offsets for swipe tiles.
            _swipeBounds = new Rect(Mathf.Floor(swipeMaskTopLeft.x * _swipeMaskTextureScale + swipeMaskWidth / 2f),
                                    Mathf.Floor(swipeMaskTopLeft.y * _swipeMaskTextureScale + swipeMaskHeight / 2f),
                                    Mathf.Ceil((swipeMaskBottomRight.x + lastSwipeTileWidth - swipeMaskTopLeft.x) * _swipeMaskTextureScale),
                                    Mathf.Ceil((swipeMaskBottomRight.y - swipeMaskTopLeft.y) * _swipeMaskTextureScale));

            // Nearest-neighbour resampling of the brush, e.g. a 64-pixel brush with _brushSize 32
            // gives a step of 2, so stamp texel (3,5) reads brush pixel (6,10).
            Color[] brushColorData = _brush.GetPixels();
            float brushStepSize = _brush.width / (float)_brushSize;
            _brushAlphaData = new float[_brushSize * _brushSize];
            for (int i = 0; i < _brushAlphaData.Length; i++)
            {
                int x = i % _brushSize;
                int y = i / _brushSize;

                int j = (int)(x * brushStepSize) + (int)(y * brushStepSize) * _brush.width;

                _brushAlphaData[i] = brushColorData[j].a;
            }

            // Texture sides are rounded up to powers of two, e.g. 100 by 75 becomes 128 by 128,
            // and the painted bounds are then clipped so they never exceed the texture.
            int textureWidth = Mathf.NextPowerOfTwo(swipeMaskWidth);
            int textureHeight = Mathf.NextPowerOfTwo(swipeMaskHeight);
            _swipeBounds.width = Mathf.Min(textureWidth, _swipeBounds.width);
            _swipeBounds.height = Mathf.Min(textureHeight, _swipeBounds.height);

            _swipeMaskTexture = new Texture2D(textureWidth, textureHeight);
            // Starts fully transparent, so every masked image begins hidden until painted.
            _swipeMaskColorData = new Color[(int)_swipeBounds.width * (int)_swipeBounds.height];
            for (int i = 0; i < _swipeMaskColorData.Length; i++)
            {
                _swipeMaskColorData[i] = Color.clear;
            }
            _swipeMaskTexture.SetPixels(0, 0, (int)_swipeBounds.width, (int)_swipeBounds.height, _swipeMaskColorData);
            _swipeMaskTexture.Apply();

            Material maskMaterial = Resources.Load<Material>(PATH_ALPHAMASK);
            // Scale factors for the noise texture since they are a composite of multiple swipe maks and fingerprints.
            float textureScaleX = _swipeMaskTextureScale / textureWidth;
            float textureScaleY = _swipeMaskTextureScale / textureHeight;

            #region Swipe masks (correct alpha data)
            for (int i = 0; i < config.SwipeTiles.Count; i++)
            {
                LayerLayout swipeTile = config.SwipeTiles[i];

                Image image = CreateGameObjectAndAttachImage(swipeTile, sprites, _swipeContainer);
                int width = image.sprite.texture.width;
                int height = image.sprite.texture.height;
                Rect fullTextureRect = image.sprite.textureRect;

                // Each image needs its own material instance, because the scale and offset that
                // place it in the mask differ per image.
                Material material = new Material(maskMaterial);
                image.material = material;
                material.SetTexture(ALPHA_TEX, _swipeMaskTexture);

                float offsetX = (width * textureScaleX);
                float offsetY = (height * textureScaleY);
                // Scales the mask UVs so the whole sprite texture spans the same number of texels
                // it covers in layout space.
                material.SetTextureScale(ALPHA_TEX, new Vector2(offsetX, offsetY));

                // Offsets the UVs by the sprite's position inside its atlas texture and by the
                // tile's distance from the swipe area corner, so all tiles read matching mask
                // regions.
                float textureOffsetX = -(fullTextureRect.x - image.sprite.textureRectOffset.x) * textureScaleX + 
                    ((swipeTile.TopLeft.x - swipeMaskTopLeft.x) * textureScaleX);
                float textureOffsetY = -(fullTextureRect.y - image.sprite.textureRectOffset.y) * textureScaleY + 
                    ((swipeTile.BottomLeft.y - swipeMaskTopLeft.y) * textureScaleY);
                // For all tiles who have an offset are aligned to pixel edges
                material.SetTextureOffset(ALPHA_TEX, new Vector2(textureOffsetX, textureOffsetY));
            }
            #endregion

            #region Item Tiles
            for(int i = 0; i < config.ItemTiles.Count; i++)
            {
                CreateGameObjectAndAttachImage(config.ItemTiles[i], sprites, _itemContainer);
            }
            #endregion

            #region Fingerprints
            for (int i = 0; i < config.Fingerprints.Count; i++)
            {
                var fingerprint = config.Fingerprints[i];

                // Fingerprint bounds are floored to whole texels relative to the swipe area
                // corner, and width and height are rounded up, so TotalPixels is an integer area.
                float alignedTopLeftX = Mathf.Floor(fingerprint.TopLeft.x * _swipeMaskTextureScale - swipeMaskTopLeft.x * _swipeMaskTextureScale);
                float alignedTopLeftY = Mathf.Floor(fingerprint.BottomLeft.y * _swipeMaskTextureScale - swipeMaskTopLeft.y * _swipeMaskTextureScale);
                Rect textureGlobalBounds = new Rect(alignedTopLeftX,
                                                    alignedTopLeftY,
                                                    Mathf.Ceil(fingerprint.Width * _swipeMaskTextureScale),
                                                    Mathf.Ceil(fingerprint.Height * _swipeMaskTextureScale));
 
                FingerprintData fingerprintData = new FingerprintData()
                {
                    Id = fingerprint.Id,
                    Bounds = textureGlobalBounds,
                    TotalPixels = (int)(textureGlobalBounds.width * textureGlobalBounds.height)
                };
                _fingerprintData.Add(fingerprintData);

                Image image = CreateGameObjectAndAttachImage(fingerprint, sprites, _fingerprintContainer);
                int width = image.sprite.texture.width;
                int height = image.sprite.texture.height;
                Rect fullTextureRect = image.sprite.textureRect;

                fingerprintData.Image = image;

                // The first fingerprint reuses the highlight view placed in the scene; each later
                // one clones it under the same parent.
                if (_fingerprintData.Count > 1)
                {
                    GameObject clonedHighlightView = (GameObject)GameObject.Instantiate(_highlightedFingerprintView.gameObject);
                    clonedHighlightView.transform.SetParent(_highlightedFingerprintView.transform.parent);
                    fingerprintData.HighlightView = clonedHighlightView.GetComponent<HighlightedFingerprintView>();
                }
                else
                {
                    fingerprintData.HighlightView = _highlightedFingerprintView;
                }
                fingerprintData.HighlightView.SetFingerprintImage(fingerprintData.Image);

                Material material = new Material(maskMaterial);
                image.material = material;
                material.SetTexture(ALPHA_TEX, _swipeMaskTexture);

                float offsetX = (width * textureScaleX);
                float offsetY = (height * textureScaleY);
                material.SetTextureScale(ALPHA_TEX, new Vector2(offsetX, offsetY));

                // Same atlas-and-position offset as for the swipe tiles, so a fingerprint shows
                // exactly where the cover has been rubbed away.
                float textureOffsetX = -(fullTextureRect.x - image.sprite.textureRectOffset.x) * textureScaleX +
                    ((fingerprint.TopLeft.x - swipeMaskTopLeft.x) * textureScaleX);
                float textureOffsetY = -(fullTextureRect.y - image.sprite.textureRectOffset.y) * textureScaleY +
                    ((fingerprint.BottomLeft.y - swipeMaskTopLeft.y) * textureScaleY);
                material.SetTextureOffset(ALPHA_TEX, new Vector2(textureOffsetX, textureOffsetY));
            }

            #endregion
            // Creates one HUD icon per fingerprint that was built.
            _fingerprintsPuzzleHudView.SetupFingerprintIcons(_fingerprintData.Count);
        }

        public override void StartPuzzle()
        {
            _swipeEnabled = true;
            _fingerprintsPuzzleHudView.ToggleHUD(true);
        }

        public override void ShowFinishedPuzzle(Action callback)
        {
            // Stops painting before the finish sequence; a pointer that is still held no longer
            // paints.
            _swipeEnabled = false;
            _fingerprintsPuzzleHudView.ToggleHUD(false);
            base.ShowFinishedPuzzle(callback);
        }

        protected override void Update()
        {
            // Reads Input.mousePosition rather than the stored event's position; the event only
            // marks that a press is in progress.
            if (_swipeEnabled && _pointerEventData != null)
            {
                Vector2 inputPosition = Input.mousePosition * _inputToTexturePosition;

                // After the first sample of a drag, extra stamps are placed along the drag
                // direction at _paintDistance steps before the stamp at the pointer.
                if (_lastPaintPosition != ZERO_POSITION)
                {
                    Vector2 direction = (inputPosition - _lastPaintPosition).normalized * _paintDistance;
                    for (int i = 1; i < ((inputPosition - _lastPaintPosition).magnitude / direction.magnitude); i++)
                    {
                        Paint(_lastPaintPosition + i * direction);
                    }
                }
                
                Paint(inputPosition);
                // Uploads the mask and recounts progress every frame that the pointer is held,
                // even when Paint skipped every stamp.
                ApplyChanges();
            }
        }

        public void SetFingerprintUncovered(string Id)
        {
            // An unknown id does nothing.
            FingerprintData data = _fingerprintData.FirstOrDefault(d => d.Id == Id);

            if (data != null)
            {
                // Marked fingerprints drop out of ApplyChanges, so no more progress is dispatched
                // for them.
                data.Uncovered = true;

                // Shared by both handlers: it is set when the fingerprint is taken and read when
                // the animation ends, so the icon animation plays only if a HUD icon was
                // available.
                GameObject icon = null;

                data.HighlightView.FingerprintTaken += () => 
                { 
                    FingerprintTakenSignal.Dispatch(data.Id);
                    // The masked fingerprint image is destroyed here; from then on only the
                    // highlight view shows it.
                    Destroy(data.Image.gameObject);

                    icon = _fingerprintsPuzzleHudView.GetFingerprintIcon();
                    if (icon != null)
                    {
                        data.HighlightView.AnimateFingerprintTaken(icon.GetComponent<RectTransform>().position);
                    }
                };

                data.HighlightView.FingerprintTakenAnimationFinished += () =>
                    {
                        if (icon != null)
                        {
                            icon.animation.Play();
                        }
                        TakeFingerprintAnimationFinished.Dispatch();
                    };
                
                // Starts the highlight sequence that leads to the two events handled above.
                data.HighlightView.Show();
            }
        }

        private void ApplyChanges()
        {
            // Re-uploads the whole painted region; a texel's alpha only grows through Paint, so
            // its revealed state never reverts.
            _swipeMaskTexture.SetPixels(0, 0, (int)_swipeBounds.width, (int)_swipeBounds.height, _swipeMaskColorData);
            _swipeMaskTexture.Apply();

            int swipeMaskColorDataWidth = (int)_swipeBounds.width;
            var toUpdate = _fingerprintData.Where(d => !d.Uncovered);
            foreach (FingerprintData data in toUpdate)
            {
                Rect dataBounds = data.Bounds;
                int uncoveredPixels = 0;
                // Scans every texel of the fingerprint's bounds and counts the ones at or above
                // the revealed threshold.
                for (int x = (int)dataBounds.x; x < dataBounds.x + dataBounds.width; x++)
                {
                    for (int y = (int)dataBounds.y; y < dataBounds.y + dataBounds.height; y++)
                    {
                        int i = x + y * swipeMaskColorDataWidth;
                        if(_swipeMaskColorData[i].a >= 1 - _alphaTolerance)
                        {
                            uncoveredPixels++;
                        }
                    }
                }
                data.UncoveredPixels = uncoveredPixels;
                FingerprintProgressSignal.Dispatch(data.Id, data.Progress);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (_swipeEnabled)
            {
                _pointerEventData = eventData;
            }
        }

        /// <summary>
        /// Resetting the last position keeps the next drag from filling a gap back to where this
        /// one ended.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            _pointerEventData = null;
            _lastPaintPosition = ZERO_POSITION;
        }

        /// <summary>
        /// Adds brush alpha to texels that are not yet revealed and skips the stamp when it is
        /// closer than _minPaintPositionDelta to the previous one.
        /// </summary>
        public void Paint(Vector2 position)
        {
            if ((position - _lastPaintPosition).magnitude < _minPaintPositionDelta)
            {
                return;
            }

            // Lower-left corner of the stamp, centered on the position; e.g. position 10 with
            // brush 32 gives x = -6.
            int x = (int)(position.x - _brushSize / 2f);
            int y = (int)(position.y - _brushSize / 2f);

            // The stamp is clipped to the painted bounds: with x = -6 and xMin = 0, stampX is 0
            // and stampWidth is at most 26, so brush columns 6 to 31 are used.
            int stampX = Mathf.Clamp(x, (int)_swipeBounds.xMin, (int)_swipeBounds.xMax);
            int stampY = Mathf.Clamp(y, (int)_swipeBounds.yMin, (int)_swipeBounds.yMax);

            int stampWidth = Mathf.Max(0, Mathf.Min(x - stampX + _brushSize, (int)_swipeBounds.xMax - stampX));
            int stampHeight = Mathf.Max(0, Mathf.Min(y - stampY + _brushSize, (int)_swipeBounds.yMax - stampY));

            int textureOffsetX = (int)_swipeBounds.xMin;
            int textureWidth = (int)_swipeBounds.width;
            int textureOffsetY = (int)_swipeBounds.yMin;

            for (int i = stampX; i < stampX + stampWidth; i++)
            {
                for (int j = stampY; j < stampY + stampHeight; j++)
                {
                    // Converts the texel into an index of the bounds-relative color array.
                    int index = i - textureOffsetX + (j - textureOffsetY) * textureWidth;
                    if (_swipeMaskColorData[index].a < 1 - _alphaTolerance)
                    {
                        // Offset into the brush of the texel at i, j, which accounts for columns
                        // and rows lost to clipping.
                        int brushI = (i - x) + (j - y) * _brushSize;
                        _swipeMaskColorData[index].a += _brushAlphaData[brushI];
                    }
                }
            }
            // Updated only after a real stamp, so skipped samples do not move the reference point
            // for the distance check.
            _lastPaintPosition = position;
        }
    }
}
