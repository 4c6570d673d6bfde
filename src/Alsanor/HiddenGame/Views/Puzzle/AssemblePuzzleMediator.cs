/*
 * Links the assemble puzzle view to the shared puzzle flow. Only the first setup signal is used.
 * It builds the pieces at a scale factor based on the episode, subscribes every piece's drag
 * events to sound effects, and dispatches the base setup signal with nulls. The view's completion
 * signal ends the game once through the base EndGame.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Puzzle;
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class AssemblePuzzleMediator : BasePuzzleMediator<AssemblePuzzleView, AssemblePuzzleConfig>
    {
        [Inject]
        public SetupAssemblePuzzleViewSignal SetupAssemblePuzzleViewSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            SetupAssemblePuzzleViewSignal.AddListener(SetupAssemblePuzzleView);

            // This handler removes itself on its first call, so EndGame runs only once.
            View.PuzzleCompletedSignal.AddListener(HandleViewPuzzleCompletedSignal);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            SetupAssemblePuzzleViewSignal.RemoveListener(SetupAssemblePuzzleView);

            // Unsubscribes the drag handlers added during setup from each piece.
            foreach (AssemblyPieceView pieceView in View.PieceViews.Values)
            {
                pieceView.DragBegin -= OnDragBegin;
                pieceView.DragEnded -= OnDragEnded;
                pieceView.DragEndedNoConnection -= OnDragEndedNoConnection;
            }
        }

        private void HandleViewPuzzleCompletedSignal()
        {
            View.PuzzleCompletedSignal.RemoveListener(HandleViewPuzzleCompletedSignal);
            EndGame();
        }

        private void SetupAssemblePuzzleView(AssemblePuzzleConfig config, Dictionary<string, Sprite> sprites, Dictionary<string, AssemblePuzzleData.ColliderPoints> colliders)
        {
            SetupAssemblePuzzleViewSignal.RemoveListener(SetupAssemblePuzzleView);
            // The scale factor depends on whether the current episode is a bundled one.
            View.SetupAssemblePuzzleView(config, sprites, colliders, AssetFormats.GetAssetScaleFactor(GameConstants.IsBundledEpisode(Player.CurrentEpisode.Id)));

            foreach (AssemblyPieceView pieceView in View.PieceViews.Values)
            {
                pieceView.DragBegin += OnDragBegin;
                pieceView.DragEnded += OnDragEnded;
                pieceView.DragEndedNoConnection += OnDragEndedNoConnection;
            }

            // Dispatching with nulls lets the base mediator consume its own one-shot setup. Its
            // call to the view lands in AssemblePuzzleView's empty SetupPuzzleView override, so
            // the nulls are not read.
            SetupPuzzleViewSignal.Dispatch(null, null);
        }

        private void OnDragBegin(AssemblyPieceView pieceView)
        {
            // Sound keys: "swap_sel" when a drag starts, "swap_corr" when it ends on a match, and
            // "swap_incorr" when it ends without one.
            PlaySFXSignal.Dispatch("swap_sel");
        }

        private void OnDragEnded(AssemblyPieceView pieceView)
        {
            PlaySFXSignal.Dispatch("swap_corr");
        }

        private void OnDragEndedNoConnection(AssemblyPieceView pieceView)
        {
            PlaySFXSignal.Dispatch("swap_incorr");
        }
    }
}
