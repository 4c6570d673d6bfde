// Unity's part, and no more: builds the scenes as Unity would from their scene files, runs the
// engine's frames and points the game at the server stand-ins on 127.0.0.1.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.Services.Core.Network;
using Servers;
using strange.extensions.context.impl;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The game's host: the server stand-ins, the settings that point the game at them, the scene
	/// builder for Application.LoadLevel(Additive)Async and the frame loop.
	/// </summary>
	public class Host : IDisposable
	{
		public TimeServer Time { get; private set; }
		public CdnServer Cdn { get; private set; }
		public TrackingServer Tracking { get; private set; }
		public SbsServer Sbs { get; private set; }

		/// <summary>
		/// Starts the server stand-ins and sets the settings that point the game at them.
		/// </summary>
		public Host()
		{
			Time = new TimeServer();
			Environment.SetEnvironmentVariable("HIDDENGAME_TIME_HOST", Time.Start());
			Cdn = new CdnServer(System.IO.Path.Combine(AppContext.BaseDirectory, "Cdn"));
			Cdn.Start();
			Environment.SetEnvironmentVariable("HIDDENGAME_CDN_HOST", Cdn.ManifestHost);
			Tracking = new TrackingServer();
			Environment.SetEnvironmentVariable("HIDDENGAME_TRACKING_HOST", Tracking.Start().Substring("http://".Length));
			Sbs = new SbsServer();
			Sbs.Start();
			SbsNetworking.REQUEST_PROTOCOL_DEFAULT = "http";
			SbsNetworking.REQUEST_HOST_DEFAULT = Sbs.Host;
			EngineHost.SceneBuilder = BuildScene;
		}

		/// <summary>
		/// Loads the start scene, as Unity does when the game starts, with its loading screen.
		/// </summary>
		public void Launch()
		{
			BuildScene(MainView.StartScene.ToString());
			LoadingScreen.Attach((HiddenBaseContext)Context.firstContext);
		}

		/// <summary>
		/// Runs frames until the game quits or the limit is reached; returns the frames run.
		/// </summary>
		public int Run(int maxFrames)
		{
			int frames = 0;
			while (frames < maxFrames && !EngineHost.QuitRequested)
			{
				EngineHost.Frame();
				frames++;
			}
			return frames;
		}

		/// <summary>
		/// Builds a scene as its scene file would: one GameObject with a context view. The start
		/// scene's is a GenericContextView with its default context, HiddenRootContext. Another
		/// scene's is the view of the HiddenBaseContext whose MainView is that scene: its own
		/// context view where it has one, else a GenericContextView naming the context, its
		/// serialized field set before Awake.
		/// </summary>
		public static void BuildScene(string sceneName)
		{
			Type contextType = ContextFor(sceneName);
			if (contextType == null && sceneName != MainView.StartScene.ToString())
			{
				Debug.LogError("No scene named " + sceneName);
				return;
			}
			var root = new GameObject(sceneName);
			root.SetActive(false);
			Type ownView = contextType == null ? null : contextType.Assembly.GetType(contextType.FullName + "View");
			if (ownView != null && typeof(ContextView).IsAssignableFrom(ownView))
			{
				root.AddComponent(ownView);
			}
			else
			{
				var view = root.AddComponent<GenericContextView>();
				if (contextType != null)
				{
					typeof(GenericContextView).GetField("_contextTypeName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, contextType.FullName);
				}
			}
			root.SetActive(true);
		}

		/// <summary>
		/// The context class whose MainView is named sceneName; MainView is read without running a constructor.
		/// </summary>
		public static Type ContextFor(string sceneName)
		{
			return typeof(HiddenBaseContext).Assembly.GetTypes()
				.Where(t => typeof(HiddenBaseContext).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
				.FirstOrDefault(t => ((HiddenBaseContext)RuntimeHelpers.GetUninitializedObject(t)).MainView.ToString() == sceneName);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Time.Stop();
			Cdn.Stop();
			Tracking.Stop();
			Sbs.Stop();
		}
	}
}
