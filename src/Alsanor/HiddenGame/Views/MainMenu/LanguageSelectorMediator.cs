/*
 * Connects the language selector view to the game settings: it hands the view the supported
 * languages and the current setting, and turns a picked language into SetLanguageSignal.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Views.MainMenu
{
    public class LanguageSelectorMediator : strange.extensions.mediation.impl.Mediator
    {

        [Inject] public LanguageSelectorView View { get; set; }
        [Inject] public SetLanguageSignal SetLanguageSignal { get; set; }
        [Inject] public GameSettings GameSettings { get; set; }

        public override void OnRegister()
        {
            // Plain assignment replaces any earlier handler; OnRemove detaches it with -=.
            View.LanguageSelected = HandleLanguageSelected;
            View.allLanguages = Alsanor.HiddenGame.Util.SupportedLanguages.languages;
            // The view compares clicks against this value to skip re-selecting the active
            // language.
            View.currentLanguage = GameSettings.Language;
        }

        public override void OnRemove()
        {
            View.LanguageSelected -= HandleLanguageSelected;
        }

        void HandleLanguageSelected(UnityEngine.SystemLanguage language)
        {
            SetLanguageSignal.Dispatch(language);
        }
        
    }
}
