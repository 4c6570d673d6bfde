/*
 * Holds the tutorial component that the mediator drives; Unity requires one on this object.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	[RequireComponent(typeof(BaseTutorialComponent))]
	public class TutorialView : View
	{
		[SerializeField]
		public BaseTutorialComponent TutorialComponent;
	}
}
