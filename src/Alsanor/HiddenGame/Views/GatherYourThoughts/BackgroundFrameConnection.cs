/*
 * Holds references to a frame's pin and to the connectors leading to the next frame and to the
 * conclusion; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Alsanor.HiddenGame.Views.GatherYourThoughts
{
	public class BackgroundFrameConnection : MonoBehaviour
	{
		public GameObject pin;
		public GameObject connectionToNextFrame;
		public GameObject connectionToConclusion;
	}
}
