/*
 * Builds a label from the app version, the Android version code and the bundled and later download
 * asset formats. The object is destroyed in production and staging builds.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Android;
using Alsanor.HiddenGame.Util.Versioning;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class VersionInfoView : MonoBehaviour
	{
		public Text labelVersionNumber;

        private void Awake()
        {
            // Removes the object in production and staging builds, so the label is only built in
            // other builds.
            if (SbsConstants.PRODUCTION_BUILD || SbsConstants.STAGING_BUILD)
            {
                Destroy(gameObject);
            }
        }

		private void Start()
		{
			var version = Version.Load();
			string versionLabelText = version.ToString();

			AndroidVersion androidVersion = AndroidVersion.LoadFromResources();
			// The text reads as version, the code in parentheses, the bundled format, then
			// "download" with the later format, with any "Android." prefix removed from the format
			// names.
			versionLabelText += string.Format(" ({0})", androidVersion.versionCode);

			versionLabelText += string.Format(" {0}", AssetFormats.BundledFormat.ToString().Replace("Android.", string.Empty));
			versionLabelText += string.Format(", download {0}", AssetFormats.LaterFormat.ToString().Replace("Android.", string.Empty));

			labelVersionNumber.text = versionLabelText;

			if (SbsConstants.PRODUCTION_BUILD)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
