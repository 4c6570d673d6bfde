/*
 * Exposes the gift's description and amount texts for the mediator to fill, and forwards clicks on
 * its single button through ButtonClickedSignal.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;


namespace Alsanor.HiddenGame.Views
{
    public class FreeGiftView : View
    {
        public Signal ButtonClickedSignal = new Signal();

        [SerializeField] private Button button;

        [SerializeField] public Text TextDescription;
        [SerializeField] public Text TextAmount;

        protected override void Start()
        {
            // The listener is added in Start, so nothing is reported before Start has run.
            button.onClick.AddListener( () =>
            {
                ButtonClickedSignal.Dispatch();
            } );

        }
    }
}
