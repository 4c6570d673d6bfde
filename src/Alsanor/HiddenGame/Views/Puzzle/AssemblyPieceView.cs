/*
 * Turns pointer drags into movement of one piece or, when the piece is locked, of its whole parent
 * group. It raises events when a drag begins, at each drag step, when a drag ends on a match and
 * when it ends without one. IsPossibleMatch is shown as a green tint, and setting IsLocked always
 * clears that tint. AssemblePuzzleView sets both flags. Its Dragged handler decides
 * IsPossibleMatch, which then chooses which end event fires.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.EventSystems;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class AssemblyPieceView : View, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        /// <summary>
        /// Each event is raised through a helper that skips it when nothing is subscribed.
        /// </summary>
        public Action<AssemblyPieceView> DragBegin;
        protected void OnDragBegin()
        {
            if (DragBegin != null)
            {
                DragBegin(this);
            }
        }

        public Action<AssemblyPieceView> Dragged;
        protected void OnDragged()
        {
            if (Dragged != null)
            {
                Dragged(this);
            }
        }

        public Action<AssemblyPieceView> DragEnded;
        protected void OnDragEnded()
        {
            if (DragEnded != null)
            {
                DragEnded(this);
            }
        }

        public Action<AssemblyPieceView> DragEndedNoConnection;
        protected void OnDragEndedNoConnection()
        {
            if (DragEndedNoConnection != null)
            {
                DragEndedNoConnection(this);
            }
        }

        private bool _isPossibleMatch;
        public bool IsPossibleMatch
        {
            get { return _isPossibleMatch; }
            set { SetPossibleMatchState(value); }
        }

        [SerializeField]
        private SpriteRenderer _spriteRenderer;

        private bool _isLocked;

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                _isLocked = value;
                // Whether the piece is locked or unlocked, the possible-match tint is cleared.
                SetPossibleMatchState(false);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Stores the gap between the piece and the pointer's world hit point, so the piece
            // keeps the same grab point as it moves.
            offset = transform.position - eventData.worldPosition;
            OnDragBegin();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Only a drag that ends while marked as a possible match raises DragEnded, which is
            // the event that makes AssemblePuzzleView snap and merge.
            if (IsPossibleMatch)
            {
                OnDragEnded();
            }
            else
            {
                OnDragEndedNoConnection();
            }
        }

        private Vector3 offset;
        public void OnDrag(PointerEventData eventData)
        {
            Vector3 newPosition = eventData.worldPosition + offset;

            // A locked piece moves its parent by the same step, so the whole group moves together
            // and keeps its layout.
            if (IsLocked)
            {
                var direction = newPosition - transform.position;
                transform.parent.Translate(direction);
            }
            else
            {
                transform.position = newPosition;
            }
            OnDragged();
        }

        public void SetPosition(Vector3 position)
        {
            if (IsLocked)
            {
                var direction = position - transform.position;
                transform.parent.Translate(direction);
            }
            else
            {
                transform.position = position;
            }
        }

        private void SetPossibleMatchState(bool state)
        {
            // The colour changes only when the state actually changes.
            if (state == _isPossibleMatch)
            {
                return;
            }
            _isPossibleMatch = state;
            _spriteRenderer.color = (state) ? Color.green : Color.white;
        }
    }
}
