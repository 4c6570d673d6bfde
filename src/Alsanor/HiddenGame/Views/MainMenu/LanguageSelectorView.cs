/*
 * A drop-down language picker. Clicking the button, or pressing anywhere on this view, shows or
 * hides the scroll area. The first time it opens, one button per supported language is built from
 * the single template child, ordered by localized name, and the list scrolls toward the current
 * language. Picking a language closes the list and reports it through LanguageSelected only if it
 * differs from currentLanguage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Util;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.MainMenu
{
    public class LanguageSelectorView : BaseView, IPointerDownHandler
    {
        public Action<UnityEngine.SystemLanguage> LanguageSelected;
        public ScrollRect scrollArea;
        public Button button;
        public UnityEngine.SystemLanguage currentLanguage;
        public UnityEngine.SystemLanguage[] allLanguages;

        protected override void Start()
        {
            button.onClick.AddListener(ToggleDropList);
        }

        void ToggleDropList()
        {
            scrollArea.gameObject.SetActive(!scrollArea.gameObject.activeSelf);
            if (scrollArea.gameObject.activeSelf)
            {
                InitDropList();
            }
        }
        /// <summary>
        /// This creates a drop down list from the button which has our language selectors. Heavily relies on scale 1.
        /// </summary>
        void InitDropList()
        {
            // only init list on first call
            if (scrollArea.content.childCount == 1)
            {
                AlsanorDebug.Log("init drop list");
                // Keys are localized display names, so the list is ordered alphabetically by what
                // the player reads; two languages with the same name would make Add throw.
                var sorted = new SortedDictionary<string, UnityEngine.SystemLanguage>();
                
                foreach (var l in allLanguages)
                {
                    sorted.Add(Alsanor.HiddenGame.Model.Localization.Localization.GetText("language."+l.ToIsoCode()+".name"), l);
                }
                
                var firstButton = scrollArea.content.GetChild(0).gameObject;
                var selectedIndex = 0;
                int i = 0;
                foreach (var kvp in sorted)
                {
                    // The first entry reuses the template child and the rest are copies of it;
                    // SetParent with false keeps the template's local layout.
                    var g = (i++ == 0 ? firstButton : (GameObject)GameObject.Instantiate(firstButton));                    
                    g.transform.SetParent(scrollArea.content, false);
                    var b = g.GetComponent<Button>();
                    b.SetText( kvp.Key );
                    b.name = kvp.Value.ToIsoCode();
                    
                    // Copied into a local so each button's handler captures its own language.
                    var lang = kvp.Value;
                    b.onClick.AddListener(() => HandleButtonClicked(lang));
                    if (kvp.Value == currentLanguage)
                    {
                        // i has already been incremented, so this is one-based: the third language
                        // in sorted order gives 3.
                        selectedIndex = i;
                    }
                }
                // Vertical 1 is the top of the list; with 10 languages and selectedIndex 3 the
                // list scrolls to 0.7, while the horizontal position is kept.
                scrollArea.normalizedPosition = new Vector2(scrollArea.horizontalNormalizedPosition, 1 - (float)selectedIndex / allLanguages.Length);
            }
        }

        void HandleButtonClicked( UnityEngine.SystemLanguage language )
        {
            // The list closes before the choice is reported, even when the current language is
            // picked again.
            ToggleDropList();
            if( language != currentLanguage )
            {
                LanguageSelected(language);
            }
        }

        #region IPointerDownHandler implementation

        public void OnPointerDown(PointerEventData eventData)
        {
            ToggleDropList();
        }

        #endregion

    }
}
