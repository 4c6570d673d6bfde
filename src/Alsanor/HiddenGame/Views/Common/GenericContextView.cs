using strange.extensions.context.impl;
using UnityEngine;
using Alsanor.Core;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.TestViews;
using static Alsanor.Services.SBS;
using System;
using Alsanor.HiddenGame.Controller;

namespace Alsanor.HiddenGame.Views.Common
{
	public class GenericContextView : ContextView
	{		
		[HideInInspector]
		[SerializeField]
		private string _contextTypeName = typeof(HiddenRootContext).FullName;

		[SerializeField]
		private bool _autoStartup = true;

		private BaseTestScene testView;
		private static bool isRunningTest;

		public GenericContextView() 
		{
		}
		
		private void Awake () 
		{
			// The named type needs a constructor taking this view and the auto-startup flag; the
			// result is kept only if it derives from HiddenBaseContext.
			Type type = Type.GetType(_contextTypeName);
			object[] arguments = {this, _autoStartup};
			context = Activator.CreateInstance(type, arguments) as HiddenBaseContext;

			// The test-view will call isRunning to verify if the game is running within the test environment. 
			// If yes, it will trigger a new episode loading, so the previously started context should be killed: 
			// Also, the start call must be delayed until the episode is actually loaded.
			testView = GetComponent<BaseTestScene>();
			// The flag is static and outlives scene loads, so only the first context in a run
			// waits for an episode to load.
			if (testView && testView.IsRunning && !isRunningTest)
			{
				// ugly workaround:
				// Run once for the first context - otherwise, we might run into an infinite loop.
				isRunningTest = true;

				((HiddenBaseContext)Context.firstContext).injectionBinder.GetInstance<TriggerSequenceFinishedSignal>().AddListener(StartContext);
				testView.LoadEpisode();
			}
			else
			{
				StartContext();
			}
		}

		/// <summary>
		/// In a running test, the test scene is set up and started before the context starts.
		/// </summary>
		private void StartContext()
		{
			AlsanorDebug.Log(string.Format("StartContext: {0}", _contextTypeName));
			if (testView && testView.IsRunning)
			{
				testView.SetupScene();
				testView.StartScene();
			}
			context.Start();
		}

		protected override void OnDestroy()
		{
			if (!gameObject)
			{
				ErrorTracking.AddBreadcrumb("gameobject was already destroyed!");
			}
			ErrorTracking.AddBreadcrumb("Removing GenericContext: " + name);
			base.OnDestroy();	

			// This runs after the base teardown, so assets referenced only by the removed context
			// can be released.
			Resources.UnloadUnusedAssets();
		}

	}

}
