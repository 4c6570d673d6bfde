/*
 * Exposes an episode map's scene buttons and background image as inspector fields.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class EpisodeMapView : View
	{
		public SceneButtonView[] buttons;
		public Image background;
	}
}
