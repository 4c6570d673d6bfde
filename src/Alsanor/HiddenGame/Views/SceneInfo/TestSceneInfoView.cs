using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DesignByContract;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.SceneInfo
{
	/// <summary>
	/// Test view that opens the scene-info panel for the current episode's third scene progress
	/// entry.
	/// </summary>
	public class TestSceneInfoView : View
	{
		[Inject]
		public ShowSceneInfoSignal ShowSceneInfoSignal {get; set;}
		[Inject]
		public Player Player {get; set;}

		public string SceneToTest;

		protected override void Start()
		{
			base.Start();
			Job.make(ShowSceneInfo(), null, true, -1f);
		}

		IEnumerator ShowSceneInfo()
		{
			// The current Episode is set in the HiddenBaseContext and dependent on the 
			// EpisodeLayoutView. Therefore we have to wait for one frame.
			yield return null;
			AlsanorDebug.Log(Player, Player.CurrentEpisode);
			// Index 2 is the third entry, so the episode needs at least three scene progresses.
			var scene = Player.CurrentEpisode.Progress.SceneProgress[2].Scene;
			ShowSceneInfoSignal.Dispatch(scene);
		}
	}
}
