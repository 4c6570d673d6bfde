using System;
using System.IO;
using System.Threading;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using Start;
using strange.extensions.context.impl;
using UnityEngine;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The game started as the start program starts it, on a data folder of its own.
	/// </summary>
	public class Game : IDisposable
	{
		public Host Host { get; private set; }
		public string DataPath { get; private set; }

		public Game(string dataPath = null)
		{
			DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "hiddengame-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Environment.SetEnvironmentVariable("HIDDENGAME_DATA", DataPath);
			EngineHost.Reset();
			Context.ResetFirstContext();
			ProgramStatics.Reset();
			Host = new Host();
			Host.Launch();
		}

		public HiddenBaseContext Root
		{
			get { return (HiddenBaseContext)Context.firstContext; }
		}

		public T Get<T>()
		{
			return Root.injectionBinder.GetInstance<T>();
		}

		public Player Player
		{
			get { return Get<Player>(); }
		}

		public MainViewVO CurrentView
		{
			get { return Get<UIFlowModel>().CurrentMainView; }
		}

		/// <summary>
		/// Runs frames until done answers true; false if it did not within maxFrames. Each frame
		/// lasts at least a millisecond of real time: frames here run far faster than a device's,
		/// and the servers' answers reach the game through worker threads.
		/// </summary>
		public bool RunUntil(Func<bool> done, int maxFrames = 10000)
		{
			return EngineHost.RunUntil(() =>
			{
				Thread.Sleep(1);
				return done();
			}, maxFrames);
		}

		/// <summary>
		/// Runs until the scene is the current main view and its context has started.
		/// </summary>
		public bool RunUntilStarted(MainView view, int maxFrames = 10000)
		{
			return RunUntil(() => Get<UIFlowModel>().MainViewStack.Count > 0 && CurrentView.View == view && CurrentView.Started, maxFrames);
		}

		/// <summary>
		/// Stops the game and starts it again on the same data, as a new run of the program.
		/// </summary>
		public Game Restart()
		{
			Host.Dispose();
			Context.ResetFirstContext();
			return new Game(DataPath);
		}

		public void Dispose()
		{
			Host.Dispose();
			Context.ResetFirstContext();
		}
	}
}
