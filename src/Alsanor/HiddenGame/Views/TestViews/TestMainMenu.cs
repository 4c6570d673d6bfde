/*
 * A main menu test scene that needs no setup; LoadEpisode only calls the base version, which binds
 * LoadEpisodeForTestingSignal in sequence and dispatches it with the episode id.
 */
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Views.TestViews
{
	public class TestMainMenu : BaseTestScene
	{
		public override void LoadEpisode()
		{
			base.LoadEpisode();
		}

		public override void SetupScene() {}	
	}
}
