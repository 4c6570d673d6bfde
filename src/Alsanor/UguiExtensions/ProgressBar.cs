/*
 * Reads and writes an Image's fill amount directly as a Progress value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.UguiExtensions {
	public class ProgressBar : MonoBehaviour {
		public Image imageFill;

		public float Progress { get { return imageFill.fillAmount; } set { imageFill.fillAmount = value; } }
	}
}
