/*
 * Plays the player's current cutscene in CutsceneView and shows its subtitle lines as the video
 * advances. OnRegister wires the skip and finish signals, shows the skip button only when debug is
 * unlocked, then starts playback. Each frame update reveals at most one further subtitle line, in
 * order. Skip and finish both lead to Exit, which reports the funnel end, removes both listeners
 * and closes the current main view.
 */
using System;
using strange.extensions.mediation.impl;
using DesignByContract;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.General;
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Views
{
	public class CutsceneMediator : Mediator
	{
		int _currentIndex;

		[Inject]
		public CutsceneView View { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject (ContextKeys.CONTEXT_VIEW)]
		public UnityEngine.GameObject ContextView { get; set; }

		[Inject]
		public AAContentManager AAContentManager { get; set; }

		[Inject]
		public TrackFunnelSignal TrackFunnelSignal { get; set; }

		Cutscene Cutscene
		{
			get
			{
				return Player.CurrentCutscene;
			}
		}

		string CutsceneFilePath
		{
			get
			{
				// Bundled episodes are read from streaming assets and others from the download
				// root; both prefix the same relative file with "/".
				var cutSceneFile = DataConstants.GetCutsceneFile(Player.CurrentEpisode.Id, Cutscene.Id);

				if (GameConstants.IsBundledEpisode(Player.CurrentEpisode.Id))
				{
					cutSceneFile = UnityEngine.Application.streamingAssetsPath + "/" + cutSceneFile;
				}
				else
				{
					cutSceneFile = DownloadService.DefaultLocalRoot + "/" + cutSceneFile;
				}

				return cutSceneFile;
			}
		}

		CutsceneLine CurrentLine
		{
			get
			{
				return Cutscene.Lines[_currentIndex];
			}
		}

		public override void OnRegister()
		{
			View.SkippedSignal.AddListener(HandleSkipped);
			View.ToggleSkipButton = GameSettings.DebugUnlocked;
			View.CutsceneFinishedSignal.AddListener(Exit);
			View.Init();
 			// Playback starts only after the finish listener is added, because a failed play
 			// dispatches the finished signal at once and must still reach Exit.
 			StartCutscene();
		}

		void HandleSkipped()
		{
			Exit();
		}

		private void Exit()
		{
			TrackFunnel(FunnelType.movie_end);
			View.SkippedSignal.RemoveListener(HandleSkipped);
			View.CutsceneFinishedSignal.RemoveListener(Exit);
			CloseCurrentMainViewSignal.Dispatch();
		}

		void StartCutscene()
		{
			TrackFunnel(FunnelType.movie_start);
			View.StartScene(CutsceneFilePath);
			View.VideoPlayer.OnFrameUpdated += UpdateSubtitle;
		}

		void UpdateSubtitle(float videoPosition)
		{
			if (_currentIndex < Cutscene.Lines.Count && videoPosition >= CurrentLine.time)
			{
				View.VideoPlayer.SetLocaKey(Cutscene.GetLocaKey(_currentIndex));
				_currentIndex++;
			}
		}

		void TrackFunnel(FunnelType funnelType)
		{
			// While the current task is unfinished, the event goes out under its plain name with
			// true. Otherwise it goes out with a "trailer." prefix and false, for example
			// "trailer.movie_start".
			if (Player.CurrentTask != null && !Player.CurrentTask.Progress.Completed)
			{
				TrackFunnelSignal.Dispatch(funnelType.ToString(), true);
			}
			else
			{
				TrackFunnelSignal.Dispatch("trailer." + funnelType.ToString(), false);
			}
		}
	}
}
