/*
 * Pushes the saved settings out as toggle signals. Music and SFX/jingle are on when not muted, and
 * the debug menu is on in the editor and in CI or staging builds.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Android;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.Common
{
    public class ApplyGameSettingsCommand : Command
    {
        [Inject]
        public GameSettings GameSettings { get; set; }

        [Inject]
        public ToggleMusicSignal ToggleMusicSignal { get; set; }

        [Inject]
        public ToggleSFXJingleSignal ToggleSFXJingleSignal { get; set; }

        [Inject]
        public ToggleDebugMenuSignal ToggleDebugMenuSignal { get; set; }

        public override void Execute()
        {
            // The mute flags are inverted because the toggles carry an on state: MuteMusic set to
            // true sends false.
            ToggleMusicSignal.Dispatch(!GameSettings.MuteMusic);
            ToggleSFXJingleSignal.Dispatch(!GameSettings.MuteSFX);
            bool debugMode = UnityEngine.Application.isEditor || SbsConstants.CI_BUILD || SbsConstants.STAGING_BUILD;
            ToggleDebugMenuSignal.Dispatch(debugMode);
        }
    }
}
