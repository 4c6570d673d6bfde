/*
 * Turns UI input on or off under a parent object by enabling or disabling the GraphicRaycaster on
 * each Canvas beneath it, inactive ones included. Canvases without a raycaster are skipped.
 */
using Alsanor.HiddenGame.Model.UI;
using strange.extensions.command.impl;

using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class SetUIEventStateCommand : Command
	{
		public SetUIEventStateCommand ()
		{
		}

		[Inject]
		public GameObject Parent { get; set; }

		[Inject]
		public bool State { get; set; }

		[Inject]
		public UIFlowModel UIFlowModel { get; set; }

		public override void Execute ()
		{
			// Unity's bool conversion also treats a destroyed object as missing. In that case an
			// error naming the current view and the view stack is logged, and nothing is changed.
			if(Parent)
			{
				var canvases = Parent.GetComponentsInChildren<Canvas>(true);
				foreach (var canvas in canvases)
				{
					var graphicRaycaster = canvas.GetComponent<GraphicRaycaster>();
					if (graphicRaycaster != null)
					{
						graphicRaycaster.enabled = State;
					}
				}	
			}
			else
			{
				AlsanorDebug.LogErrorFormatted(
					"Could not set GraphicRaycaster (to {0}), since Parent is null: {1}, ViewStack is {2}",
					State,
					UIFlowModel.CurrentMainView.ContextViewGO,
					AlsanorDebug.EnumerableToString(UIFlowModel.MainViewStack));
			}
		}
	}
}
