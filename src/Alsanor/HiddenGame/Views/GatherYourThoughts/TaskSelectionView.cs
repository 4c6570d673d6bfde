/*
 * Presents the follow-up question and one button per follow-up task, up to the number of buttons.
 * Show labels each button, hooks it to the caller's callback, sets a starting position from the
 * canvas reference width, and keeps the buttons disabled. They are enabled only after the panel's
 * animation has played. A click passes the task to the callback and hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Views.GatherYourThoughts
{
	public class TaskSelectionView : MonoBehaviour
	{
        [SerializeField]
        private List<Button> _taskButtons;
        [SerializeField]
        private Text _questionLabel;

        public void Show(GatherYourThoughtsTask task, ITask[] followupTasks, Action<ITask> handleTaskSelected)
        {
            gameObject.SetActive(true);

            _questionLabel.text = Localization.GetText(task.QuestionLocaKey);

            // Tasks beyond the button count are dropped, and buttons beyond the task count are
            // left as they were.
            for (int i = 0; i < _taskButtons.Count && i < followupTasks.Length; i++)
            {
                ITask followupTask = followupTasks[i];
                _taskButtons[i].GetComponent<Image>().sprite = followupTask.Sprite;
                var text = Localization.GetText(followupTask.GytKey);
                // A lookup result equal to the key itself (ignoring case) is taken to mean no
                // dedicated text exists, so the task's name is used instead.
                if (followupTask.GytKey.EqualsIgnoreCase(text))
                {
                    text = Localization.GetText(followupTask.NameKey);
                }
                _taskButtons[i].SetText(text);

                _taskButtons[i].onClick.AddListener(() => {
                    handleTaskSelected(followupTask);
                    gameObject.SetActive(false);
                });
                // Disabled so no choice can be made while the panel is animating.
                _taskButtons[i].enabled = false;
            }

            var rt = GetComponent<RectTransform>();
            var cs = GetComponentInParent<CanvasScaler>();

            float maxAnchorX = 0.0f;
            for (int i = 0; i < _taskButtons.Count; i++)
            {
                maxAnchorX = Math.Max(maxAnchorX, _taskButtons[i].GetRectTransform().anchorMax.x);
            }
            // Start x is the reference width plus half the largest button anchorMax.x: a width of
            // 1920 and a max anchor of 0.8 give 1920.4.
            var x = cs.referenceResolution.x + (maxAnchorX / 2.0f);
            rt.anchoredPosition = Vector2.zero.ReplaceX(x);

            StartCoroutine(MoveInAndEnableButtonsAfterwards());
        }

        private IEnumerator MoveInAndEnableButtonsAfterwards()
        {
            yield return animation.PlayAnimationRoutine();

            for (int i = 0; i < _taskButtons.Count; i++)
            {
                _taskButtons[i].enabled = true;
            }
        }
	}
} // namespace Alsanor.HiddenGame.Views.GatherYourThoughts
