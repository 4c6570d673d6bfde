/*
 * Runs a step-by-step storyboard for one task. Under a dark overlay, each of the task's frames is
 * shown large and waits for a tap. It is then pinned into a background slot and joined to the
 * previous slot by a stretched connection line. After the frames, the pinned slots are highlighted
 * in order, a question note appears, and the player picks a follow-up task in TaskSelectionView.
 * The chosen task's conclusion is shown and pinned into the last slot. Update samples the tap
 * state once per frame for the coroutines to poll, and two signals report the choice and
 * completion to listeners.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Views.GatherYourThoughts
{
    public class GatherYourThoughtsView : View
    {
        [SerializeField]
        private BackgroundFrame[] _backgroundFrames;
        [SerializeField]
        private ForegroundFrame _foregroundFrame;

        [SerializeField]
        private TaskSelectionView _taskSelectionView;
        [SerializeField]
        private CanvasScaler _canvasScaler;
        [SerializeField]
        private RectTransform _darkBackgroundLayer;
        [SerializeField]
        private RectTransform _questionNote;
        [SerializeField]
        private GameObject _prefabConnection;
        [SerializeField]
        private Transform _connectionsRoot;

        [SerializeField]
        private Button _completeButton;

        /// <summary>
        /// True only in a frame where "Fire1" went down, because Update overwrites it every frame;
        /// each polling loop therefore reacts to a fresh tap, not a held button.
        /// </summary>
        private bool _screenGotTapped;

        public Signal<ITask> TaskSelectedSignal = new Signal<ITask>();
        public Signal CompleteSignal = new Signal();

        protected override void Awake()
        {
            base.Awake();
            _taskSelectionView.gameObject.SetActive(false);
            foreach (var backgroundFrame in _backgroundFrames)
            {
                // The local copy gives each click listener its own slot to capture.
                var frame = backgroundFrame;
                frame.Show(null, string.Empty);
                frame.button.onClick.AddListener(() => {
                    AlsanorDebug.Log(frame.text);
                    // A pinned slot's button replays its sprite and text as a foreground frame.
                    StartCoroutine(ShowForegroundFrame(frame.imageClue.sprite, frame.text));
                });
            }
            _foregroundFrame.gameObject.SetActive(false);
            _questionNote.gameObject.SetActive(false);
            _darkBackgroundLayer.gameObject.SetActive(true);
            _completeButton.gameObject.SetActive(false);
            // The button stays hidden until ShowFramesRoutine ends, so the complete signal can
            // only fire after a follow-up task was chosen.
            _completeButton.onClick.AddListener(CompleteSignal.Dispatch);
        }

        void Update()
        {
            _screenGotTapped = Input.GetButtonDown("Fire1");
        }

        public void ShowFrames(GatherYourThoughtsTask task, IEnumerable<ITask> followupTasks)
        {
            StartCoroutine(ShowFramesRoutine(task, followupTasks));
        }

        private IEnumerator ShowFramesRoutine(GatherYourThoughtsTask task, IEnumerable<ITask> followupTasks)
        {
            ITask selectedTask = null;

            yield return ToggleDarkLayer(true);

            int i = 0;
            // The last slot is kept for the conclusion, so at most Length - 1 frames are shown: 5
            // slots and 7 frames show 4. The counter is declared outside the loop because its
            // final value places the last connection.
            for (; i <  task.Frames.Count && i < (_backgroundFrames.Length - 1); i++)
            {
                Sprite sprite = task.GetFrameSprite(i);
                string text = Localization.GetText(task.GetFrameLocaKey(i));
                yield return _foregroundFrame.Show(sprite, text);

                while (!_screenGotTapped)
                    yield return null;

                yield return _foregroundFrame.MoveOut();
                _backgroundFrames[i].Show(sprite, text);

                // The first pinned frame has no predecessor, so connections start from the second
                // frame.
                if (i > 0)
                {
                    AddConnection(i - 1, i);
                }
            }

            yield return ToggleDarkLayer(false);
            
            // Wrapping in StartCoroutine makes this routine wait until every highlight animation
            // has finished.
            yield return StartCoroutine(HighlightBackgroundFrames());
            
            while (!_screenGotTapped)
                yield return null;

            yield return ToggleDarkLayer(true);
            
            // The callback only records the choice; the loop below polls until it is set.
            _taskSelectionView.Show(task, followupTasks.ToArray(), (t)=> {
                selectedTask = t;
            });


            while (selectedTask == null)
                yield return null;

            TaskSelectedSignal.Dispatch(selectedTask);
            var selectedTaskSprite = selectedTask.Sprite;
            // The conclusion text depends on both this task and the chosen follow-up's Id.
            string selectedTaskText = Localization.GetText(task.GetConclusionLocaKey(selectedTask.Id));
            yield return _foregroundFrame.Show(selectedTaskSprite, selectedTaskText);

            while (!_screenGotTapped)
                yield return null;
            yield return _foregroundFrame.MoveOut();
            yield return ToggleDarkLayer(false);

            _questionNote.gameObject.SetActive(false);
            _backgroundFrames[_backgroundFrames.Length - 1].Show(selectedTaskSprite, selectedTaskText);
            // Joins the last pinned frame to the reserved slot: after 3 frames the counter is 3,
            // so slot 2 links to the last slot.
            AddConnection(i - 1, _backgroundFrames.Length - 1);

            // Only slots that were activated get their buttons enabled, letting the player revisit
            // what was pinned.
            var activeBackgroundFrames  = _backgroundFrames.Where((bf) => bf.gameObject.activeSelf);
            foreach (var backgroundFrame in activeBackgroundFrames)
            {
                backgroundFrame.button.enabled = true;
            }

            _completeButton.gameObject.SetActive(true);
        }

        private IEnumerator ShowForegroundFrame(Sprite sprite, string text)
        {
            ToggleDarkLayer(true);
            yield return _foregroundFrame.Show(sprite, text);

            while (!_screenGotTapped)
                yield return null;

            ToggleDarkLayer(false);
            yield return _foregroundFrame.MoveOut();
        }

        /// <summary>
        /// Places a connection at pin A, rotated toward pin B, with a width of the pin distance
        /// plus 25 units. For A (0,0) and B (30,40) the width is 50 + 25 = 75 and the angle is
        /// about 53.13 degrees.
        /// </summary>
        public void AddConnection(int from, int to)
        {
            var pointA = _backgroundFrames[from].pin.anchoredPosition;
            var pointB = _backgroundFrames[to].pin.anchoredPosition;
            float rotation = GetRotation(pointA, pointB);

            var go = Instantiate(_prefabConnection) as GameObject;
            go.transform.SetParent(_connectionsRoot, false);
            var rt = go.GetComponent<RectTransform>();
            rt.anchoredPosition = pointA;
            rt.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);
            var size = rt.sizeDelta;
            size.x = (pointB - pointA).magnitude + 25.0f;
            rt.sizeDelta = size;
        }

        /// <summary>
        /// Returns the started coroutine so callers can yield on the overlay animation.
        /// </summary>
        private Coroutine ToggleDarkLayer(bool status)
        {
            return StartCoroutine(_darkBackgroundLayer.animation.PlayAnimationRoutine(status));
        }

        /// <summary>
        /// Returns the angle of A→B in degrees from the positive x axis. Asin only covers -90..90,
        /// so when B is not to the right of A the angle is mirrored. For A (0,0) and B (-30,40),
        /// sin is 0.8 and the result is 180 - 53.13 = 126.87.
        /// </summary>
        private float GetRotation(Vector2 pointA, Vector2 pointB)
        {
            Vector2 diff = pointB - pointA;
            var sin = diff.y / diff.magnitude;

            if (pointB.x > pointA.x)
            {
                return Mathf.Rad2Deg * Mathf.Asin(sin);
            }
            else
            {
                return 180.0f - Mathf.Rad2Deg * Mathf.Asin(sin);
            }
        }

        /// <summary>
        /// Plays each slot's animation one after another and stops at the first inactive slot,
        /// since slots are filled from index 0 upward. The question note appears only afterwards.
        /// </summary>
        private IEnumerator HighlightBackgroundFrames()
        {
            int i = 0;
            for(; i < _backgroundFrames.Length; i++)
            {
                if (!_backgroundFrames[i].gameObject.activeSelf)
                    break;

                _backgroundFrames[i].animation.Play();

                while (_backgroundFrames[i].animation.isPlaying)
                {
                    yield return null;
                }
            }

            _questionNote.gameObject.SetActive(true);
        }
    }
} // namespace Alsanor.HiddenGame.Views.GatherYourThoughts
