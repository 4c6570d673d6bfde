/*
 * Holds a button and its text label for use by other views.
 */
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class ButtonView : View
	{
		public Button Button;
		public Text Label;
	}
}
