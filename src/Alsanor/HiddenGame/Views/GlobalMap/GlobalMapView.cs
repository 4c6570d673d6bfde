/*
 * Lays out the global map as a scroll view of episode cells already placed under a layout root.
 * SetEpisodes pairs those cells with the progress list by position, hides surplus cells and
 * forwards each cell's click as EpisodeButtonPressedSignal. It also remembers the cell whose state
 * is an active gate. Timer ticks and the unlock refresh go only to that cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using System;
using Alsanor.HiddenGame.Service;


namespace Alsanor.HiddenGame.Views.GlobalMap
{
    public class GlobalMapView : View
    {
        [SerializeField]
        private Transform _layoutEpisodes;
        [SerializeField]
        private ScrollRect _scrollRect;

        public Signal<string> EpisodeButtonPressedSignal = new  Signal<string>();
        public Dictionary<string, GlobalMapEpisodeCell> EpisodeCellsDict = new Dictionary<string, GlobalMapEpisodeCell>();

        private List<GlobalMapEpisodeCell> _episodeCells = new List<GlobalMapEpisodeCell>();
        private GlobalMapEpisodeCell _episodeGate;

        public void SetEpisodes (List<GlobalEpisodeProgress> progresses, IEpisodeManager episodeManager, ILoaderService loaderService)
        {
            _scrollRect.gameObject.SetActive(true);
			// Cells are matched to progresses by their order in the hierarchy: the first child
			// cell gets progresses[0].
			GlobalMapEpisodeCell[] cellsList = _layoutEpisodes.GetComponentsInChildren<GlobalMapEpisodeCell> ();
			for (int index = 0; index < cellsList.Length; index++) {
				if (index < progresses.Count) {
					cellsList [index].GlobalEpisodeProgress = progresses [index];
					cellsList [index].EpisodeButtonClickedSignal.AddListener((string epId) => EpisodeButtonPressedSignal.Dispatch(epId));
					cellsList [index].SetupCell(episodeManager, loaderService);
                    _episodeCells.Add(cellsList[index]);

                    // The state is read after SetupCell has computed it; if several cells are
                    // gated, the last one is kept.
                    if (_episodeCells[index].EpisodeState == GlobalMapEpisodeCell.CellState.EpisodeGateActive)
                    {
                        _episodeGate = _episodeCells[index];
                    }
				} else {
					cellsList [index].gameObject.SetActive (false);
				}
			}
        }

        public void UpdateEpisodeGateTimer(TimeSpan time)
        {
            if (_episodeGate != null) {
                _episodeGate.UpdateEpisodeGateTimer(time);
            }
        }

        public void UnlockEpisode(IEpisodeManager episodeManager)
        {
            if (_episodeGate != null) {
                _episodeGate.UpdateCell(episodeManager);
            }
        }

        /// <summary>
        /// Scrolls so the normalized x is index divided by the cell count, with y centered: 4 cells
        /// and index 2 give 0.5.
        /// </summary>
        public void CenterOnEpisode(int index)
        {
            float widthPerScreen = 1.0f / _episodeCells.Count;
            float scrollPosition = widthPerScreen * index;
            _scrollRect.normalizedPosition = new Vector2(scrollPosition, 0.5f);
        }
    }
} // namespace Alsanor.HiddenGame.Views.GlobalMap
