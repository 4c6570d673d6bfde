/*
 * Holds the current player and UI flow model, and unloads assets, returning a bool.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Service
{
    public interface IMemoryManager
    {
        Player Player { get; set; }
        UIFlowModel UIFlowModel { get; set; }

        bool UnloadAssets();
    }
}
