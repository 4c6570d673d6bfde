/*
 * Maps a funnel identifier onto the configured funnel steps and tracks the matching step. Once
 * tracking reaches the last step, it unbinds TrackFunnelSignal so later dispatches no longer run
 * this command.
 */
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service;
using strange.extensions.command.impl;
using strange.extensions.injector;
using strange.extensions.reflection.api;
using strange.framework.impl;
using UnityEngine;
using Alsanor.HiddenGame.Service.Configuration;
using System;
using Alsanor.Tracking;
using Alsanor.HiddenGame.Util;
using UnityEngine.SceneManagement;
using Alsanor.HiddenGame.Controller.StartScene;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class TrackFunnelCommand : Command
	{
		#region Dependencies
		[Inject]
		public string Identifier { get; set; }

		[Inject]
		public bool TaskRelatedFunnelStep { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }
		
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }
		#endregion

		#region implemented abstract members of Command

		public override void Execute ()
		{
			if (TaskRelatedFunnelStep)
			{
				// This overwrites the injected Identifier. For example, task 3 with "x" becomes
				// "task3.x".
				Identifier = string.Format ("task{0}.{1}",Player.AtTaskInEpisode,Identifier);
			}
			// Continuing that example, episode index 1 gives "episode1.task3.x". It is matched
			// against the step identifiers with EqualsIgnoreCase, and an identifier with no match
			// tracks nothing.
			var funnelStepIdentifier = string.Format ("episode{0}.{1}",Player.CurrentEpisodeIndex,Identifier);
			var funnelStepIndex = FunnelConstants.STEPS.FindIndex (f => f.identifier.EqualsIgnoreCase (funnelStepIdentifier));
			if (funnelStepIndex > -1) {
				var step = TrackingService.TrackFunnel (FunnelConstants.STEPS [funnelStepIndex]);
				// The step number returned by TrackFunnel decides the unbinding, not the index
				// found above.
				if (step >= FunnelConstants.LastStep.number) {
					commandBinder.Unbind(injectionBinder.GetInstance<TrackFunnelSignal>());
				}
			}
		}

		#endregion
	}
}
