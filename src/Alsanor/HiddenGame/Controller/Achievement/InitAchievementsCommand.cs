/*
 * Signs the player in to the social platform at start, but only once at least one scene has been
 * played and while start-up login is not disabled.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Achievement
{
    public class InitAchievementsCommand : Command
    {
        [Inject]
        public Player Player { get; set; }
        [Inject]
        public GameSettings GameSettings { get; set; }
        [Inject]
        public SaveSettingsSignal SaveSettingsSignal { get; set; }

        public override void Execute()
        {
            if (Player.TotalScenesPlayed == 0 || GameSettings.DisableSocialLoginOnStart)
            {
                return;
            }
            SocialHelper.AuthenticateIfNecessary(delegate(bool success)
            {
                // A failed login turns off later start-up attempts and a success turns them back
                // on; the setting is saved either way.
                GameSettings.DisableSocialLoginOnStart = !success;
                SaveSettingsSignal.Dispatch();
            }
            );
        }
    }
}
