/*
 * Frees memory for the player's current episode in two stages and reports whether anything was
 * freed. First it unloads every scene bundle still held; only when there were none does it destroy
 * scene backgrounds until just the last one remains. ReceivedMemoryWarning logs an error only when
 * neither stage freed anything.
 */
using UnityEngine;
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Service
{
	public class MemoryManager : MonoBehaviour, IMemoryManager
	{
		#region IMemoryManager implementation

		public Player Player { get; set; }

		public UIFlowModel UIFlowModel { get; set; }

		void ReceivedMemoryWarning(string message)
		{
			if (!UnloadAssets())
			{
				AlsanorDebug.LogError("InsufficientMemoryWarning: " + message);
			}
		}

		public bool UnloadAssets()
		{
			if (Player != null && Player.CurrentEpisode != null)
			{
				bool unloaded = false;
				var scenes = Player.CurrentEpisode.FindAllItems<Scene>();
				foreach (var scene in scenes)
				{
					if(scene.Bundle != null)
					{
						AlsanorDebug.Log("Unloading SceneBundle " + scene.Bundle.name);
						// Loaded objects are destroyed too (Unload(true)) only when no main-view
						// stack entry is HOScene; otherwise Unload(false) keeps objects that may
						// still be on screen.
						scene.Bundle.Unload(UIFlowModel.MainViewStack.All(m => m.View != MainView.HOScene));
						unloaded = true;
					}
				}

				if(unloaded)
				{
					Resources.UnloadUnusedAssets();
					return true;
				}

				while(Player.CurrentEpisode.SceneBackgrounds.Count > 1)
				{
				    var removedBackground = Player.CurrentEpisode.SceneBackgrounds.RemoveAndGetAt(0);
                    AlsanorDebug.Log("Destroying SceneBackground " + removedBackground.name);

					foreach (var background in removedBackground.AllSprites)
					{
						DestroyImmediate(background.Sprite, true);
					}
					DestroyImmediate(removedBackground, true);
					unloaded = true;
				}

				if(unloaded)
				{
					Resources.UnloadUnusedAssets();
					return true;
				}
			}

			return false;
		}

		#endregion



	}
}
