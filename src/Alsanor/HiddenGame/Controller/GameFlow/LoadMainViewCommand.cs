/*
 * Loads a Unity scene for a main view asynchronously and keeps the command retained until that
 * view's context reports it has started. A non-additive load first closes the current main view
 * and waits for its context-exited signal before letting the new scene activate. An additive load
 * activates at once but disables input on the view beneath.
 */
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Util;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class LoadMainViewCommand : Command
	{
		/// <summary>
		/// Remembers which view was closed, so HandleContextExited reacts only to that view's exit.
		/// </summary>
		private MainView _previousMainView;

		private AsyncOperation _loadingOperation;

		public LoadMainViewCommand ()
		{
		}

		[Inject]
		public MainView MainView { get; set; }

		[Inject]
		public bool Additively { get; set; }

		[Inject]
		public UIFlowModel UIFlowModel{ get; set; }

		[Inject]
		public ContextStartedSignal ContextStartedSignal { get; set; }

		[Inject]
		public ContextExitedSignal ContextExitedSignal { get; set; }

		[Inject]
		public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

		[Inject]
		public SetUIEventStateSignal SetUIEventStateSignal { get; set; }

		public override void Execute ()
		{
			Retain ();

			TryLoadMainView ();
		}

		private void TryLoadMainView()
		{
			this.UIFlowModel.MainViewToLoad = this.MainView;

			// This guard stops the second pass, which re-enters after the old view exits, from
			// starting another load.
			if (_loadingOperation == null) {
				AlsanorDebug.Log (this.MainView, TimeHelper.SecondsSinceStartup);
				_loadingOperation = 
					this.Additively
						? Application.LoadLevelAdditiveAsync (this.MainView.ToString ())
						: Application.LoadLevelAsync(this.MainView.ToString());
						
				// Activation is held back, so the scene loads but replaces nothing until
				// LoadMainView allows it.
				_loadingOperation.allowSceneActivation = false;
			}

			if (this.UIFlowModel.CurrentMainView.View != MainView.None && !this.Additively) {
				_previousMainView = UIFlowModel.CurrentMainView.View;
				this.ContextExitedSignal.AddListener (HandleContextExited);
				this.CloseCurrentMainViewSignal.Dispatch ();
			} else {
				LoadMainView ();
			}
		}

		public void LoadMainView()
		{
			this.ContextStartedSignal.AddListener(HandleContextStarted);

			if (this.Additively && this.UIFlowModel.CurrentMainView.ContextViewGO) {
				this.SetUIEventStateSignal.Dispatch(UIFlowModel.CurrentMainView.ContextViewGO, false);
			}

			_loadingOperation.allowSceneActivation = true;
		}

		private void HandleContextStarted(HiddenBaseContext context)
		{
			AlsanorDebug.Log(context.MainView, TimeHelper.SecondsSinceStartup);

			// Other contexts may start in the meantime; only the requested view ends the command.
			if (context.MainView == this.MainView) {
				this.ContextStartedSignal.RemoveListener (HandleContextStarted);
				Release ();
			}
		}

		private void HandleContextExited(HiddenBaseContext context)
		{
			if (context.MainView == this._previousMainView) {
				this.ContextExitedSignal.RemoveListener (HandleContextExited);
				TryLoadMainView ();
			}
		}
	}
}
