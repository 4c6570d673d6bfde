/*
 * Bundles a context's main view, the context itself and its context view as a GameObject, with a
 * Started flag that callers set; ToString prints view and context.
 */
using UnityEngine;
using Alsanor.HiddenGame.Setup;

namespace Alsanor.HiddenGame.Model.UI {
    public class MainViewVO {
        public readonly MainView View;
        public readonly HiddenBaseContext Context;
        public readonly GameObject ContextViewGO;

        public bool Started;

        public MainViewVO(HiddenBaseContext context) {
            View = context.MainView;
            Context = context;
            ContextViewGO = (GameObject)context.contextView;
        }

        public override string ToString() {
            return string.Format("[MainViewVO: View={0}, Context={1}]", View, Context);
        }
    }
}
