// Stand-in for HOTween's hidden updater object (HOTween plugin not available here): steps the tweens each frame.
using UnityEngine;

namespace Holoville.HOTween.Core
{
	/// <summary>
	/// Lives on HOTween's own GameObject and steps all tweens by Time.deltaTime every frame.
	/// </summary>
	internal sealed class TweenUpdater : MonoBehaviour
	{
		private void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
