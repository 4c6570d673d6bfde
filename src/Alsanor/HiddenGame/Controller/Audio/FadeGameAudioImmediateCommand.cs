/*
 * Same playlist fade, but with a duration of 0.
 */
namespace Alsanor.HiddenGame.Controller.Audio
{
    public class FadeGameAudioImmediateCommand : FadeGameAudioCommand
    {
        protected override float FadeTime
        {
            get { return 0; }
        }
    }
}
