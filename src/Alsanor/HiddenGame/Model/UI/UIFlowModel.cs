using System.Collections.Generic;
using System.Linq;

namespace Alsanor.HiddenGame.Model.UI {
    public class UIFlowModel {
        const string PUZZLE_SCENE = "PuzzleScene";

        public List<MainViewVO> MainViewStack { get; private set; }

        /// <summary>
        /// Only used to determine the loading transition between views (closed transitions and transitions for puzzles).
        /// All other scenarios are determined by the starting and current MainView.
        /// </summary>
        public MainView? MainViewToLoad { get; set; }

        /// <summary>
        /// Returns Start only for HOScene or for views whose enum name ends in "PuzzleScene";
        /// any other pending view fades to black (the exit waits for that fade-in); no pending
        /// view returns End.
        /// </summary>
        public LoadingState LoadingState {
            get {
                if (MainViewToLoad.HasValue) {
                    var mainView = MainViewToLoad.Value;
                    return mainView == MainView.HOScene || mainView.ToString().EndsWith(PUZZLE_SCENE) ?
                        LoadingState.Start : LoadingState.FadeToBlack;
                }
                return global::LoadingState.End;
            }
        }

        public UIFlowModel() {
            MainViewStack = new List<MainViewVO>();
        }

        /// <summary>
        /// The last entry is the top of the stack. Reading it throws when the stack is empty.
        /// </summary>
        public MainViewVO CurrentMainView {
            get {
                return MainViewStack[MainViewStack.Count - 1];
            }
            set {
                // Assigning pushes a new entry; it does not replace the current one.
                MainViewStack.Add(value);
            }
        }

        /// <summary>
        /// Searches from the bottom, so the oldest matching context wins. Returns null when there
        /// is none.
        /// </summary>
        public T GetContextFromMainViewStack<T>() where T : Alsanor.HiddenGame.Setup.HiddenBaseContext {
            var mainVOwithContextFromType = MainViewStack.FirstOrDefault(vo => vo.Context is T);
            return mainVOwithContextFromType != null ? (T)mainVOwithContextFromType.Context : null;
        }

        public T GetContextViewFromMainViewStack<T>() where T : strange.extensions.context.impl.ContextView {
            // GetComponent yields null where the component is absent; `is T` is false for null, so
            // those entries are skipped.
            var contextViews = from vo in MainViewStack select vo.ContextViewGO.GetComponent<T>();
            return contextViews.FirstOrDefault(contextView => contextView is T);
        }

        public MainViewVO GetMainViewVOFromMainViewStack(MainView mainView) {
            return MainViewStack.FirstOrDefault(vo => vo.View == mainView);
        }

        /// <summary>
        /// Removes only the first entry for that view, even if it appears more than once.
        /// </summary>
        public bool RemoveMainViewVOFromStack(MainView mainView) {
            var indexOfMainView = MainViewStack.FindIndex(mvo => mvo.View == mainView);
            if (indexOfMainView > -1) {
                MainViewStack.RemoveAt(indexOfMainView);
                return true;
            }
            return false;
        }

        public bool AllMainViewsStarted {
            get {
                // True for an empty stack.
                return MainViewStack.All(m => m.Started);
            }
        }
    }
}
