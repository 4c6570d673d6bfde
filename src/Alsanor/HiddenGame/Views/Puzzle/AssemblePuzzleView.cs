/*
 * Builds draggable sprite pieces from the config and joins them into groups. A group is a
 * GameObject named "Connection" that is the parent of its pieces, and every piece in a group is
 * locked. While a piece is dragged, the view checks whether any piece in its group sits within
 * threshold of the offset it should have from a connected piece, and tints the group green if so.
 * When the drag ends on a match, the dragged group snaps into place and merges with the matched
 * piece's group. When all pieces share one parent, the view centres them, tweens them to the
 * origin, and dispatches PuzzleCompletedSignal.
 */
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using strange.extensions.signal.impl;
using UnityEngine;
using Alsanor.HiddenGame.Model.Puzzle;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class AssemblePuzzleView : BasePuzzleView<AssemblePuzzleConfig>
    {
        [SerializeField]
        private Transform _pieceContainer;

        [SerializeField]
        private GameObject prefabPiece;

        /// <summary>
        /// The largest allowed distance between a piece's actual offset and its wanted offset. It
        /// is compared squared, so 20 allows an error of up to 20 units, a squared value of 400.
        /// </summary>
        [SerializeField]
        private float threshold = 20f;

        private List<AssemblyPiece> _pieces;
        private Dictionary<string, AssemblyPieceView> _pieceViews;
        /// <summary>
        /// Keyed by the name of the piece being dragged. It holds the match found during the
        /// current drag, or null, and the entry is removed when the drag ends.
        /// </summary>
        private Dictionary<string, AssemblyPiece> _currentPiecesToMatchesDict = new Dictionary<string, AssemblyPiece>();

        private const string PIECE_CONNECTION = "Connection";

        /// <summary>
        /// Each piece's sprite sorting order is this base plus the piece's depth, so depth sets the
        /// stacking order among pieces.
        /// </summary>
        private const int SORTING_ORDER_ABOVE_ANY_CANVAS = 1000;

        public Signal PuzzleCompletedSignal = new Signal();

        public Dictionary<string, AssemblyPieceView> PieceViews
        {
            get { return _pieceViews; }
        }

        public void SetupAssemblePuzzleView(AssemblePuzzleConfig config, Dictionary<string, Sprite> sprites, Dictionary<string, AssemblePuzzleData.ColliderPoints> colliders, float scaleFactor)
        {
            this.scaleFactor = scaleFactor;

            SetBackground(config, sprites, null);
            // Resets the background's scale after SetBackground, so scaleFactor affects only the
            // pieces.
            backgroundImage.rectTransform.localScale = Vector3.one;

            _pieces = config.Pieces;

            _pieceViews = new Dictionary<string, AssemblyPieceView>();

            foreach (AssemblyPiece piece in _pieces)
            {
                // The sprites and colliders maps must have an entry for every piece name; a
                // missing one makes the indexer throw.
                CreatePiece(piece, sprites[piece.Name], _pieceContainer, colliders[piece.Name], SORTING_ORDER_ABOVE_ANY_CANVAS);
            }
        }

        /// <summary>
        /// Empty on purpose: this puzzle is built by SetupAssemblePuzzleView instead.
        /// </summary>
        public override void SetupPuzzleView(AssemblePuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor)
        {
        }

        public override void ShowPuzzle(bool status)
        {
            base.ShowPuzzle(status);
            _pieceContainer.transform.parent.gameObject.SetActive(status);
        }

        private void CreatePiece(AssemblyPiece piece, Sprite sprite, Transform container, AssemblePuzzleData.ColliderPoints colliderPoints, int sortingOrderBase)
        {
            var pieceObject = (GameObject)Instantiate(prefabPiece);
            pieceObject.name = piece.Name;
            pieceObject.transform.SetParent(container, false);
            // The start position is in config units times scaleFactor. For example, startPosX 100
            // with a scale of 0.5 gives a local x of 50.
            pieceObject.transform.localPosition = new Vector3(piece.startPosX, piece.startPosY, 0f) * scaleFactor;

            SpriteRenderer spriteRenderer = pieceObject.GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = sprite;
            spriteRenderer.sortingOrder = sortingOrderBase + piece.depth;

            AssemblyPieceView pieceView = pieceObject.GetComponent<AssemblyPieceView>();
            // The view's own snapping logic runs next to whatever handlers the mediator attaches
            // for sound.
            pieceView.Dragged += HandleDragged;
            pieceView.DragEnded += HandleDragEnded;

            // Piece names must be unique, because Dictionary.Add throws on a duplicate key.
            _pieceViews.Add(piece.Name, pieceObject.GetComponent<AssemblyPieceView>());

            PolygonCollider2D polygonCollider = pieceObject.GetComponent<PolygonCollider2D>();
            polygonCollider.points = colliderPoints.Points;
            // The collider points are given in unscaled units, and scaling the object scales the
            // collider with it.
            pieceObject.transform.localScale = Vector3.one * scaleFactor;
        }

        private void HandleDragged(AssemblyPieceView pieceView)
        {
            if (!_currentPiecesToMatchesDict.ContainsKey(pieceView.name))
            {
                _currentPiecesToMatchesDict[pieceView.name] = null;
            }

            // Every piece in the dragged group is tried in turn. The first match found is stored
            // under the dragged piece's name, because that is the key HandleDragEnded reads.
            List<AssemblyPieceView> allAttachedViews = GetAllAttachedPieceViews(pieceView);

            foreach (AssemblyPieceView currentView in allAttachedViews)
            {
                _currentPiecesToMatchesDict[pieceView.name] = FindPossibleMatch(currentView);
                if (_currentPiecesToMatchesDict[pieceView.name] != null)
                {
                    break;
                }
            }

            // The whole group is tinted green when a match exists, and white otherwise.
            allAttachedViews.ForEach(view => view.IsPossibleMatch = _currentPiecesToMatchesDict[pieceView.name] != null);
        }

        private List<AssemblyPieceView> GetAllAttachedPieceViews(AssemblyPieceView pieceView)
        {
            List<AssemblyPieceView> allAttachedViews = new List<AssemblyPieceView>();
            // A piece belongs to a group only when its parent is a Connection object; an ungrouped
            // piece gives a list holding just itself.
            if (pieceView.transform.parent.name == PIECE_CONNECTION)
            {
                allAttachedViews = pieceView.transform.parent.GetComponentsInChildren<AssemblyPieceView>().ToList();
            }
            else
            {
                allAttachedViews.Add(pieceView);
            }

            return allAttachedViews;
        }

        private AssemblyPiece FindPossibleMatch(AssemblyPieceView pieceView)
        {
            AssemblyPiece piece = _pieces.FirstOrDefault(p => pieceView.name == p.Name);

            float squareThreshold = threshold * threshold;

            foreach (string pieceName in piece.connectedPieces)
            {
                AssemblyPiece remotePiece = _pieces.FirstOrDefault(p => p.Name == pieceName);
                //Check if the current pieceView and the view of the connected piece is already connected
                if (_pieceViews[pieceName].IsLocked && pieceView.IsLocked && _pieceViews[pieceName].transform.parent == pieceView.transform.parent)
                {
                    continue; //Ignore this connected p
                }

                //Check if piece distance is smaller than threshold
                Vector3 diff = pieceView.transform.position - _pieceViews[pieceName].transform.position;
                // For example, with the piece at (200,0), the remote piece at (100,0) and a scale
                // of 1, the wanted offset is (100,0). If the views are 95 apart on x, the error is
                // (5,0), whose squared size of 25 is below 400, so they match.
                Vector3 wanted = GetWantedVector(remotePiece, piece);

                Vector3 error = wanted - diff;

                if (error.sqrMagnitude < squareThreshold)
                {
                    return remotePiece;
                }
            }

            return null;
        }

        private Vector3 GetWantedVector(AssemblyPiece from, AssemblyPiece to)
        {
            // Returns the vector from "from" to "to" in config coordinates, times scaleFactor.
            return (new Vector3(to.positionX, to.positionY, 0) - new Vector3(from.positionX, from.positionY, 0)) * scaleFactor;
        }

        private void HandleDragEnded(AssemblyPieceView pieceView)
        {
            // This new object becomes the parent of the merged group.
            GameObject connection = new GameObject(PIECE_CONNECTION);
            connection.transform.SetParent(transform);
            connection.transform.localPosition = Vector3.zero;

            if (_currentPiecesToMatchesDict.ContainsKey(pieceView.name) && _currentPiecesToMatchesDict[pieceView.name] != null)
            {
                AssemblyPiece matchingPiece = _currentPiecesToMatchesDict[pieceView.name];

                // Places the dragged piece at the matched piece's position plus the wanted offset.
                // A locked piece moves its whole group through SetPosition.
                pieceView.SetPosition(_pieceViews[matchingPiece.Name].transform.position + GetWantedVector(matchingPiece, _pieces.First(p => p.Name == pieceView.name)));

                // Joining both sides merges them: a locked side brings its whole old group along,
                // and an unlocked side brings only itself.
                ConnectPiece(pieceView, connection.transform);
                ConnectPiece(_pieceViews[matchingPiece.Name], connection.transform);
                // Locks every piece in the merged group, which also clears their green tint.
                GetAllAttachedPieceViews(pieceView).ForEach(pv => pv.IsLocked = true);
            }
            // The entry is removed whether or not a match was made, so the next drag starts fresh.
            _currentPiecesToMatchesDict.Remove(pieceView.name);

            if (CheckForCompletion())
            {
                CenterPuzzle(connection);
            }
        }

        private void CenterPuzzle(GameObject obj)
        {
            Vector3 center = Vector3.zero;
            int numPieces = 0;
            foreach (AssemblyPieceView pieceView in obj.GetComponentsInChildren<AssemblyPieceView>())
            {
                center += pieceView.transform.position;
                numPieces++;
            }
            // The centre is the average world position of the group's pieces.
            center = center / numPieces;

            GameObject centerObject = new GameObject(PIECE_CONNECTION);
            centerObject.transform.SetParent(transform);
            centerObject.transform.position = center;
            // Moving the pieces under an object placed at their centre lets a tween on that one
            // object slide the whole puzzle.
            ReparentPieces(obj.transform, centerObject.transform);

            // Tweens the world position of the centre object to the origin over one second, then
            // reports completion.
            HOTween.To(centerObject.transform, 1, new TweenParms().Prop("position", Vector3.zero)).ApplyCallback(CallbackType.OnComplete, FinishedPuzzle);
        }

        private void FinishedPuzzle()
        {
            PuzzleCompletedSignal.Dispatch();
        }

        private bool CheckForCompletion()
        {
            // Needs at least one piece, because First throws on an empty map. Returns true only
            // when every piece has the same parent transform.
            Transform parentTransform = _pieceViews.First().Value.transform.parent;
            foreach (var pieceView in _pieceViews)
            {
                if (parentTransform != pieceView.Value.transform.parent)
                {
                    return false;
                }
            }
            return true;
        }

        private void ConnectPiece(AssemblyPieceView piece, Transform connection)
        {
            if (piece.IsLocked)
            {
                // A locked piece's old Connection is emptied into the new one and then destroyed.
                ReparentPieces(piece.transform.parent, connection);
            }
            else
            {
                piece.transform.parent = connection;
            }
        }

        private void ReparentPieces(Transform oldParent, Transform newParent)
        {
            // Every piece under the old parent moves before that parent is destroyed.
            foreach (AssemblyPieceView pv in oldParent.GetComponentsInChildren<AssemblyPieceView>())
            {
                pv.transform.SetParent(newParent);
            }
            Destroy(oldParent.gameObject);
        }
    }
}
