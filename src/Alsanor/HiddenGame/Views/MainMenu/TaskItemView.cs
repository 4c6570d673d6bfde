/*
 * Shows one task as a list row: title, icons, cost or progress label, an action button and
 * animations. Setting Task calls UpdateDisplay, and OnEnable calls it again if a task is set.
 * UpdateDisplay clears the row in ResetView, then runs the handler that TaskTypeActions maps to
 * the task's exact runtime type. Handlers only set what differs from the reset state. Timer tasks
 * also start a once-per-second coroutine that refreshes the countdown and raises
 * TimerTimedUpSignal when the timer can be completed. Clicks from the main button and the episode
 * gate buttons go through HandleClicked to Clicked.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Localization;

using Alsanor.HiddenGame.Service.Configuration;

using Alsanor.HiddenGame.Model.Player.Progress;

using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Views.EpisodeGate;

using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class TaskItemView : BaseView
	{
		// Strings

		private const string FORMAT_WITH_DAY = "{0}:{1:00}:{2:00}:{3:00}";
		/// <summary>
		/// The day format leaves the day count unpadded and pads the other parts to two digits.
		/// </summary>
		private const string FORMAT_WITHOUT_DAY = "{0:00}:{1:00}:{2:00}";
		
		private Dictionary<Type, Action> _taskTypeActions;
		/// <summary>
		/// Built lazily on first use. Keys are matched against Task.GetType(), so only these exact
		/// types are handled. A subclass of a listed type, or any unlisted type, keeps the reset
		/// state.
		/// </summary>
		private Dictionary<Type, Action> TaskTypeActions
		{
			get
			{
				if(_taskTypeActions == null)
				{
					_taskTypeActions = new Dictionary<Type, Action>{
						{ typeof(ExamineClueTask),				UpdateBadgeTask				},
						{ typeof(TalkToCharacterTask),			UpdateBadgeTask				},
						{ typeof(TimerClueTask),				UpdateTimerTask				},
						{ typeof(FindClueInSceneTask),			UpdateFindClueTask			},
						{ typeof(FindFilePartInSceneTask),		UpdateFindFilePartTask		},
						{ typeof(ShowChallengeRewardSceneTask),	UpdateChallengeRewardSceneTask	},
						{ typeof(GoToLatestEpisodeTask),		UpdateGoToLatestEpisodeTask },
						{ typeof(AssemblePuzzleTask),			UpdatePuzzleTask			},
						{ typeof(SwipePuzzleTask),				UpdatePuzzleTask			},
						{ typeof(LockPickPuzzleTask),			UpdatePuzzleTask			},
						{ typeof(TimingPuzzleTask),				UpdatePuzzleTask			},
						{ typeof(RotatingTilesPuzzleTask),		UpdatePuzzleTask			},
						{ typeof(FingerprintsPuzzleTask),		UpdatePuzzleTask			},
						{ typeof(TakeFingerprintsPuzzleTask),	UpdatePuzzleTask			},
						{ typeof(GatherYourThoughtsTask),		UpdateBadgeTask				},
						{ typeof(MasterSceneTask),				UpdateMasterTask			},
						{ typeof(ShowEpisodeGateTask),			UpdateEpisodeGateTask		},
					};
				}

				return _taskTypeActions;
			}
		}

		// UI

		[SerializeField] private Text _title;

		[SerializeField] private Image _itemIcon;
		[SerializeField] private Image _taskIcon;

		[SerializeField] private Sprite _findClueTaskIcon;
		[SerializeField] private Sprite _timerTaskIcon;
		[SerializeField] private Sprite _badgeTaskIcon;
		[SerializeField] private Sprite _puzzleTaskIcon;

		[SerializeField] private Button _button;
		private Image _buttonImage;

		[SerializeField] private GameObject _panelTaskInfo;
		/// <summary>
		/// Indexed by the numeric value of ShowEpisodeGateTask.State. UpdateEpisodeGateTimer
		/// activates only the panel whose index equals that value.
		/// </summary>
		[SerializeField] private GameObject[] _episodeGatePanels;

		[SerializeField] private Sprite _startButtonSprite;
		[SerializeField] private Sprite _skipButtonSprite;
		[SerializeField] private Sprite _completeButtonSprite;

		[SerializeField] private Text _buttonLabel;
		[SerializeField] private Text _costLabel;
		[SerializeField] private Image _costIcon;
		[SerializeField] private Sprite _costBadge;
		[SerializeField] private Sprite _costEnergy;

		[SerializeField] private AnimationClip _unlockedAnimation;
		[SerializeField] private AnimationClip _idleAnimation;
		[SerializeField] private List<GameObject> _animationEffectGameObjects;

		internal System.Action<ITask> Clicked;

		/// <summary>
		/// Dispatched by UpdateTimeLeftCoroutine once a started timer task reaches CanBeCompleted.
		/// </summary>
		internal Signal TimerTimedUpSignal = new Signal();

		/// <summary>
		/// The timer view found in the currently active episode gate panel. It is null when that
		/// panel has no timer view.
		/// </summary>
		private EpisodeGateTimerView activeTimer;

		/// <summary>
		/// Looks up the Image on _button once and then reuses it.
		/// </summary>
		private Image ButtonImage
		{
			get
			{
				if(_buttonImage == null)
				{
					_buttonImage = _button.GetComponent<Image>();
				}

				return _buttonImage;
			}
		}

		// Model

		private ITask task;
		public ITask Task
		{
			get
			{
				return task;
			}
			// Every assignment redraws the row, even when the same task is assigned again.
			set
			{
				task = value;
				UpdateDisplay();
			}
		}

		[Inject]
		public TimerPriceConfigManager TimerPriceConfigManager { get; set; }

		public void PlayNewTaskAnimation(System.Action finished)
		{
			StartCoroutine(PlayAnimationRoutine(finished));
		}

		/// <summary>
		/// Waits one frame at a time until the unlock clip stops. Then it runs the callback and
		/// moves on to the idle animation if it applies.
		/// </summary>
		private IEnumerator PlayAnimationRoutine(System.Action finished)
		{
			animation.clip = _unlockedAnimation;
			animation.Play();

			while(animation.isPlaying)
			{
				yield return null;
			}

			if(finished != null)
			{
				finished();
			}

			TryPlayStartableAnimation();
		}

		private void TryPlayStartableAnimation()
		{
			// The idle animation plays only for tasks flagged to show a hint, and only while this
			// object is active.
			if(task.ShowHintInJournal && gameObject.activeSelf)
			{
				animation.clip = _idleAnimation;
				animation.Play();
			}
		}

		protected override void Awake()
		{
			_button.onClick.AddListener(HandleClicked);

			base.Awake();
		}

		private void OnEnable()
		{
			// A row enabled before any task is assigned draws nothing. A row re-enabled after
			// being hidden is redrawn, which restarts the timer coroutine that disabling stopped.
			if(Task != null)
			{
				UpdateDisplay();
			}
		}

		private void HandleClicked()
		{
			Clicked(task);
		}

		private void UpdateDisplay()
		{
			// Stops running coroutines and restores defaults, so a reused row keeps nothing from a
			// previous task or timer.
			ResetView();
			
			_title.text = Localization.GetText(task.NameKey);
			_buttonLabel.text = Localization.GetText(task.ButtonKey);

			_itemIcon.sprite = task.Sprite;

			UpdateByTaskType();

			TryPlayStartableAnimation();
		}

		private void ResetView()
		{
			StopAllCoroutines();

			_title.text = string.Empty;
			ButtonImage.sprite = _startButtonSprite;
			_buttonLabel.text = string.Empty;
			
			_taskIcon.sprite = null;
			
			_costIcon.gameObject.SetActive(false);
			_costLabel.text = string.Empty;
			_panelTaskInfo.SetActive(true);
			_costLabel.gameObject.SetActive(true);
			
			_animationEffectGameObjects.ForEach(go => go.SetActive(false));
		}

		private void UpdateByTaskType()
		{
			if(TaskTypeActions.ContainsKey(Task.GetType()))
			{
				TaskTypeActions[Task.GetType()].Invoke();
			}
		}

		/// <summary>
		/// Shows the badge icon and the task's BadgesCost.
		/// </summary>
		private void UpdateBadgeTask()
		{
			_taskIcon.sprite = _badgeTaskIcon;

			_costIcon.gameObject.SetActive(true);
			_costIcon.sprite = _costBadge;
			_costLabel.text = Task.BadgesCost.ToString();
		}

		private void UpdatePuzzleTask()
		{
			_taskIcon.sprite = _puzzleTaskIcon;

			_costIcon.gameObject.SetActive(true);
			_costIcon.sprite = _costBadge;
			_costLabel.text = Task.BadgesCost.ToString();
		}

		private void UpdateFindClueTask()
		{
			_taskIcon.sprite = _findClueTaskIcon;

			_costIcon.gameObject.SetActive(true);
			_costIcon.sprite = _costEnergy;
			// Assumes the task's Item is a Scene and shows that scene's energy cost.
			_costLabel.text = ((Scene)Task.Item).EnergyCost.ToString();
		}

		private void UpdateFindFilePartTask()
		{
			_taskIcon.sprite = _findClueTaskIcon;

			_costIcon.gameObject.SetActive(false);
			_costIcon.sprite = null;
			
			FindFilePartInSceneTask findFilePartTask = (FindFilePartInSceneTask)Task;
			// While the task is incomplete, shows collected parts over required parts, for example
			// "2/5". Once complete, it shows the localized ChallengeCompleted text.
			if(!Task.Progress.Completed)
			{
				_costLabel.text = string.Format(	"{0}/{1}",
				                   	findFilePartTask.Progress.FilePartsCollected,
				                 	findFilePartTask.FilePartsToFind);
			}
			else
			{
				_costLabel.text = Localization.GetText("ChallengeCompleted");
			}
		}

		private void UpdateChallengeRewardSceneTask()
		{
			_taskIcon.sprite = _findClueTaskIcon;
			
			_costIcon.gameObject.SetActive(false);
			_costIcon.sprite = null;
			
			_costLabel.text = Localization.GetText("ChallengeCompleted");
		}

		private void UpdateGoToLatestEpisodeTask()
		{
			_taskIcon.sprite = _findClueTaskIcon;
			
			_costIcon.gameObject.SetActive(false);
			_costIcon.sprite = null;
		}

		private void UpdateMasterTask()
		{
			_taskIcon.sprite = _findClueTaskIcon;
			
			_costIcon.gameObject.SetActive(true);
			_costIcon.sprite = _costEnergy;

			// Shows the energy cost of the first incomplete scene in the task's episode.
			_costLabel.text = Task.Episode.FindIncompleteScenes().First().EnergyCost.ToString();
		}

		private void UpdateEpisodeGateTask()
		{
			var episodeGateTask = task as ShowEpisodeGateTask;

			_taskIcon.sprite = _findClueTaskIcon;
			// Hides the normal info panel and cost label, because the gate panels take their
			// place.
			_panelTaskInfo.SetActive(false);
			_costLabel.gameObject.SetActive(false);
			UpdateEpisodeGateTimer(episodeGateTask);
		}

		private void UpdateEpisodeGateTimer(ShowEpisodeGateTask t)
		{
			for (int i = 0; i < _episodeGatePanels.Length; i ++)
			{
				_episodeGatePanels[i].gameObject.SetActive(i == (int)t.State);

				if(_episodeGatePanels[i].activeSelf)
				{
					Button button = _episodeGatePanels[i].GetComponentInChildren<Button>();
					if(button)
					{
						// Clearing listeners before adding ensures repeated redraws do not stack
						// up handlers on the gate button.
						button.onClick.RemoveAllListeners();
						button.onClick.AddListener(HandleClicked);
					}

					activeTimer = _episodeGatePanels[i].GetComponentInChildren<EpisodeGateTimerView>();
					if(activeTimer)
					{
						// The gate panel's own timer view gets the remaining time.
						activeTimer.SetTime(t.TimeLeft);
					}
				}
			}
		}

		private void UpdateTimerTask()
		{
			_taskIcon.sprite = _timerTaskIcon;

			var timerTask = (ITimedTask)Task;
			UpdateTimerTaskLabelsAndIcons(timerTask);

			// StartCoroutine needs an active object. An inactive row is refreshed through OnEnable
			// instead.
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine(UpdateTimeLeftCoroutine(timerTask));
			}
		}

		private IEnumerator UpdateTimeLeftCoroutine(ITimedTask timerTask)
		{
			// Runs only while the timer is started and not yet completable. Once completable, it
			// dispatches the signal and redraws the row. That redraw calls StopAllCoroutines and
			// ends this loop.
			while(timerTask.Progress.Started && !timerTask.Progress.CanBeCompleted)
			{
				yield return new WaitForSeconds(1.0f);
				UpdateTimerTaskLabelsAndIcons(timerTask);

				if(timerTask.Progress.CanBeCompleted)
				{
					TimerTimedUpSignal.Dispatch();
					UpdateDisplay();
				}
			}
		}

		private void UpdateTimerTaskLabelsAndIcons(ITimedTask timerTask)
		{
			DisplayCurrentTimeLeft(timerTask.Progress.TimeSpanTillCompletion);
			DisplaySkipCost(timerTask);
			SetTimerTaskButtonIcon(timerTask);
		}

		/// <summary>
		/// For example, 1 day 2 h 3 min 4 s shows "1:02:03:04", and 2 h 3 min 4 s shows "02:03:04".
		/// Zero or negative time leaves the label empty.
		/// </summary>
		private void DisplayCurrentTimeLeft(TimeSpan timeSpanLeft)
		{
			if(timeSpanLeft.Ticks > 0)
			{
				if(timeSpanLeft.Days > 0)
				{
					_costLabel.text = string.Format(
						FORMAT_WITH_DAY,
						timeSpanLeft.Days,
						timeSpanLeft.Hours,
						timeSpanLeft.Minutes,
						timeSpanLeft.Seconds);
				}
				else
				{
					_costLabel.text = string.Format(
						FORMAT_WITHOUT_DAY,
						timeSpanLeft.Hours,
						timeSpanLeft.Minutes,
						timeSpanLeft.Seconds);
				}
			}
			else
			{
				_costLabel.text = string.Empty;
			}
		}

		private void DisplaySkipCost(ITimedTask timerTask)
		{
			// The button text is the task's localized ButtonKey formatted with the current skip
			// price.
			_buttonLabel.text = Localization.GetFormattedText(
				                     timerTask.ButtonKey,
				                     TimerPriceConfigManager.GetSkipPrice(timerTask));
		}

		private void SetTimerTaskButtonIcon(ITimedTask timerTask)
		{
			// Completable takes priority over started. A task that has not started shows the start
			// sprite.
			if(timerTask.Progress.CanBeCompleted)
			{
				ButtonImage.sprite = _completeButtonSprite;	
			}
			else if(timerTask.Progress.Started)
			{
				ButtonImage.sprite = _skipButtonSprite;
			}
			else
			{
				ButtonImage.sprite = _startButtonSprite;
			}
		}
	}
}
