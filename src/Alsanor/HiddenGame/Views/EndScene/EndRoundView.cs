/*
 * Drives the end-of-round screen after a hidden-object scene, puzzle or task ends, in two phases
 * that must run in order. SetupEndRound stores the EndRoundData and calls the six InitStage
 * methods to fill labels, mastery icons and reward slots. DrawView then hides every reward slot
 * and runs the six PlayStage coroutines one after another. The shared counter _numberOfRewards
 * hands out slots of _rewardSprites in fill order: task rewards first, then a possible extra
 * energy slot for the puzzle, then random scene rewards. SkipAnimations only has an effect from
 * the start of stage three until stage six begins, and sets a flag that every skippable clip
 * polls.
 */
using System;
using System.Collections;
using System.Linq;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.UguiExtensions.SpriteLibrary;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.EndScene
{
    public class EndRoundView : BaseView
    {
        private const string STAGE_ONE_CLIP = "EndRound_Stage1";
        private const string STAGE_TWO_CLIP = "EndRound_Stage2";
        private const string STAGE_THREE_CLIP = "EndRound_Stage3";
        private const string STAGE_FIVE_CLIP = "EndRound_Stage5";
        private const string STAGE_SIX_CLIP = "EndRound_Stage6";

        /// <summary>
        /// Label format for countable rewards, filled with the localized name and the amount, e.g.
        /// "Energy: 5".
        /// </summary>
        private const string REWARD = "{0}: {1}";
        /// <summary>
        /// Energy refills show only their localized name, with no amount.
        /// </summary>
        private const string REWARD_ENERGY_REFILL = "{0}";
        /// <summary>
        /// Reward icons are looked up in _rewardIconLibrary by this prefix plus the item type name.
        /// </summary>
        private const string ICONS_PREFIX = "icon_";

        private const float DELAY = 1.0f;

        [SerializeField] private GameObject _stage1;
        [SerializeField] private GameObject _stage2;
        
        [SerializeField] private GameObject _totalScore;
        [SerializeField] private GameObject _highScore;
        [SerializeField] private Text _baseScoreLabel;
        [SerializeField] private Text _accuracyScoreLabel;
        [SerializeField] private Text _timeScoreLabel;
        [SerializeField] private Text _bonusScoreLabel;
        [SerializeField] private Text _totalScoreLabel;
        [SerializeField] private Text _newHighScoreLabel;

        [SerializeField] private Button _replayButton;
        [SerializeField] private Text _replayButtonLabel;
        [SerializeField] private Button _continueButton;

        [SerializeField] private PanelTask _taskCompletedPanel;
        [SerializeField] private Animation _taskAnimation;
        
        [SerializeField] private EndRoundRewardAnimation _randomRewardAnimation;
        [SerializeField] private EndRoundRewardAnimation _puzzleRewardAnimation;

        [SerializeField] private Text _sceneOrTaskCompleted;
        [SerializeField] private Text _sceneOrTaskLabel;
        [SerializeField] private Text _sceneOrTaskMasteryLabel;

        [SerializeField] private Image[] _masteryIcons;
        [SerializeField] private Sprite _masterySprite;
        [SerializeField] private Sprite _masteryLockedSprite;
        [SerializeField] private Image _masteryProgressBar;
        
        [SerializeField] private GameObject _masteryPanel;
        [SerializeField] private GameObject _masteryBar;
        [SerializeField] private Text _masteryBarSceneName;
        [SerializeField] private Image _nextStarMarker;

        [SerializeField] private ScoreAndMasteryAnimator _scoreAndMasteryAnimator;

        [NonSerialized] public LabelSprite flyInRewardTarget;

        [SerializeField] private GameObject _rewards;
        [SerializeField] private LabelSprite[] _rewardSprites;
        [SerializeField] private SpriteLibrary _rewardIconLibrary;
        [SerializeField] private Text _labelReward;
        [SerializeField] private Text _energyAmount;
        [SerializeField] private Image _energyImage;
        [SerializeField] private Text _rewardsTitle;
        
        /// <summary>
        /// Energy amount currently shown on the puzzle's target slot, raised by one as each flying
        /// energy image lands.
        /// </summary>
        private int _puzzleEnergyValue;
        private int _additionalEnergy;
        /// <summary>
        /// Index in _rewardSprites of the slot that receives puzzle energy, set by
        /// InitPuzzleRewards.
        /// </summary>
        private int _puzzleTargetIndex;

        public strange.extensions.signal.impl.Signal ReplayButtonPressedSignal    = new strange.extensions.signal.impl.Signal();
        public strange.extensions.signal.impl.Signal ContinueButtonPressedSignal  = new strange.extensions.signal.impl.Signal();
        public strange.extensions.signal.impl.Signal<bool> PlaySFXScoreLoopSignal = new strange.extensions.signal.impl.Signal<bool>();

        /// <summary>
        /// Each entry pairs the slot an animated reward flies to with the sprite it flies as; one
        /// entry per unit of puzzle energy.
        /// </summary>
        private readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LabelSprite, Sprite>> _puzzleRewardsList   = 
            new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LabelSprite, Sprite>>();
        /// <summary>
        /// One entry per non-badge scene reward; the sprite is null unless the reward is a file
        /// part.
        /// </summary>
        private readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LabelSprite, Sprite>> _randomRewardsList   = 
            new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LabelSprite, Sprite>>();

        private EndRoundData _endRoundData;

        /// <summary>
        /// Polled by the skip predicates passed to PlayAnimationRoutine, so setting it cuts short
        /// any clip that is playing and any clip still to come.
        /// </summary>
        private bool _skipAnimations;
        private int _numberOfRewards;
        /// <summary>
        /// Gate for SkipAnimations: set true at the start of stage three and false at the start of
        /// stage six.
        /// </summary>
        private bool _allowSkipAnimations;

        public string ReplayCostLabel
        {
            set
            {
                _replayButtonLabel.text = value;
            }
        }

        /// <summary>
        /// Hiding the replay button also moves the continue button to x = 0 of its anchor, so it
        /// sits alone in the center; showing it again does not move it back.
        /// </summary>
        public bool ShowReplayButton
        {
            set
            {
                _replayButton.gameObject.SetActive(value);
                if (!value)
                {
                    var rect = _continueButton.GetComponent<RectTransform>();
                    rect.anchoredPosition = rect.anchoredPosition.ReplaceX(0f);
                }
            }
        }

        public void ShowTaskCompletedPanel(ITask task)
        {
            _taskCompletedPanel.Show(task);
        }

        /// <summary>
        /// Button listeners are added here and removed in OnDestroy so the view stops dispatching
        /// once it is destroyed.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _replayButton.onClick.AddListener(OnReplayPressed);
            _continueButton.onClick.AddListener(OnContinuePressed);
        }

        protected override void OnDestroy()
        {
            _replayButton.onClick.RemoveListener(OnReplayPressed);
            _continueButton.onClick.RemoveListener(OnContinuePressed);
            base.OnDestroy();
        }

        private void OnReplayPressed()
        {
            ReplayButtonPressedSignal.Dispatch();
        }

        private void OnContinuePressed()
        {
            ContinueButtonPressedSignal.Dispatch();
        }

        /// <summary>
        /// Must be called before DrawView. Replay is offered only for a hidden-object scene whose
        /// task is not completed; in that case the button shows the scene's energy cost.
        /// </summary>
        public void SetupEndRound(EndRoundData data)
        {
            _endRoundData = data;
            ShowReplayButton = _endRoundData.IsHOScene && !_endRoundData.TaskIsCompleted;
            if (_endRoundData.TaskIsCompleted)
            {
                ShowTaskCompletedPanel(_endRoundData.Task);
            }
            else
            {
                ReplayCostLabel = _endRoundData.HOGameModel.Scene.EnergyCost.ToString();
            }
            SetStages();
        }

        private void SetScoreLabels()
        {
            // The "n0" format prints whole numbers with group separators, e.g. 12345 becomes
            // "12,345" in an English culture.
            _baseScoreLabel.text = $"{_endRoundData.HOGameModel.BaseScore:n0}";
            _accuracyScoreLabel.text = $"{_endRoundData.HOGameModel.AccuracyScore:n0}";
            _timeScoreLabel.text = $"{_endRoundData.HOGameModel.TimeScore:n0}";
            _bonusScoreLabel.text = $"{_endRoundData.HOGameModel.BonusScore:n0}";
            // Total and new-high-score labels start at "0" before stage three plays.
            _totalScoreLabel.text = "0";
            _newHighScoreLabel.text = "0";
        }

        /// <summary>
        /// Locked and hidden icons are set first; earned icons then overwrite them, e.g.
        /// StartingMastery 1 turns only index 0 into the earned sprite.
        /// </summary>
        private void SetMastery(HOGameModel hoGameModel)
        {
            DisplayMasteryLocked();
            for (var i = 0; i < _masteryIcons.Length; i++)
            {
                if (i < hoGameModel.StartingMastery)
                {
                    _masteryIcons[i].sprite = _masterySprite;
                }
            }
            _masteryProgressBar.fillAmount = hoGameModel.StartingMasteryProgress;
        }

        /// <summary>
        /// Icons past the scene's maximum mastery lose their sprite; icons from index MasteryLock -
        /// 1 up to the maximum show the locked sprite. Example: max 5 and lock 3 leave indexes 0
        /// and 1 untouched and lock indexes 2 to 4.
        /// </summary>
        private void DisplayMasteryLocked()
        {
            for (var i = 0; i < _masteryIcons.Length; i++)
            {
                if (i >= _endRoundData.HOGameModel.Scene.MaxPossibleMastery)
                {
                    _masteryIcons[i].sprite = null;
                }
                else if (i >= _endRoundData.HOGameModel.Scene.Progress.MasteryLock - 1)
                {
                    _masteryIcons[i].sprite = _masteryLockedSprite;
                }
            }
        }

        /// <summary>
        /// Every slot is hidden on both the GameObject and its image and label, so EnableReward
        /// must turn all three back on.
        /// </summary>
        private void HideRewards()
        {
            for (var i = 0; i < _rewardSprites.Length; i++)
            {
                _rewardSprites[i].gameObject.SetActive(false);
                _rewardSprites[i].Image.enabled = false;
                _rewardSprites[i].Label.enabled = false;
            }
        }

        private void EnableReward(LabelSprite sprite)
        {
            sprite.gameObject.SetActive(true);
            sprite.Image.enabled = true;
            sprite.Label.enabled = true;
        }

        /// <summary>
        /// The index must be below the length of _rewardSprites; the fill counter is not checked
        /// against it, so a round with more rewards than slots throws an IndexOutOfRangeException.
        /// </summary>
        private void SetupReward(int rewardSpriteIndex, Reward reward)
        {
            SetupReward(_rewardSprites[rewardSpriteIndex], reward);
        }

        /// <summary>
        /// Stores the reward on the slot as well, which is how CheckOrCreateEmptyEnergy later finds
        /// an energy slot and how the puzzle code reads its starting value.
        /// </summary>
        private void SetupReward(LabelSprite sprite, Reward reward)
        {
            if (reward.Type == PlayerItem.EnergyRefill)
            { 
                sprite.Label.text = string.Format(REWARD_ENERGY_REFILL, Localization.GetText(reward.LocaKey));
            }
            else
            {
                sprite.Label.text = string.Format(REWARD, Localization.GetText(reward.LocaKey), reward.Value);
            }
            // The type name is lowercased for the key, e.g. PlayerItem.Energy looks up
            // "icon_energy".
            sprite.Image.sprite = _rewardIconLibrary[ICONS_PREFIX + reward.Type.ToString().ToLower()];
            sprite.Reward = reward;
        }

        /// <summary>
        /// Order matters: stage four fills slots from index zero, and stage five appends after it,
        /// relying on _numberOfRewards.
        /// </summary>
        private void SetStages()
        {
            InitStageOne();
            InitStageTwo();
            InitStageThree();
            InitStageFour();
            InitStageFive();
            InitStageSix();
        }

        /// <summary>
        /// InitializeTaskData runs after InitializeHOSceneData and overwrites the same two labels,
        /// so the task title wins whenever there is a task.
        /// </summary>
        private void InitStageOne()
        {
            InitializeHOSceneData();
            InitializeTaskData();
            InitializePuzzleData();
        }

        private void InitStageTwo()
        {
        }

        private void InitStageThree()
        {
            if (_endRoundData.IsHOScene)
            {
                SetScoreLabels();
                SetMastery(_endRoundData.HOGameModel);
                // The animator gets PlayScoreSound so its score count-up can start and stop the
                // looping sound through PlaySFXScoreLoopSignal.
                _scoreAndMasteryAnimator.Init(_endRoundData.HOGameModel, PlayScoreSound,
                    0.5f, _endRoundData.HOGameModel.IsHighScore);
            }
        }

        /// <summary>
        /// Task rewards take the first slots, starting from index zero.
        /// </summary>
        private void InitStageFour()
        {
            if (_endRoundData.HaveTask)
            {
                foreach(var reward in _endRoundData.Task.Rewards)
                {
                    SetupReward(_numberOfRewards, reward);
                    _numberOfRewards++;
                }
            }
        }

        private void InitStageFive()
        {
            // Puzzle rewards go first so an energy slot added for them sits before the random
            // rewards.
            InitPuzzleRewards();
            InitRandomRewards();
        }

        private void InitStageSix()
        {
            //no initialization needed
        }

        private void InitRandomRewards()
        {
            if (_endRoundData.IsHOScene)
            {
                // Badges are left out, so they never take a slot.
                var rewards = _endRoundData.HOGameModel.Rewards.Where(r => r.Type != PlayerItem.Badge).ToList();
                var i = 0;
                foreach (var reward in rewards)
                {
                    Sprite sprite = null;
                    if(reward.Type == PlayerItem.FilePart)
                    {
                        // Only file parts get a fly-in sprite; other random rewards keep a null
                        // sprite in their list entry.
                        sprite = _rewardIconLibrary[ICONS_PREFIX + reward.Type.ToString()];
                    }
                    SetupReward(_numberOfRewards, rewards[i]);
                    _randomRewardsList.Add(new System.Collections.Generic.KeyValuePair<LabelSprite, Sprite>(_rewardSprites[_numberOfRewards], sprite));
                    _numberOfRewards++;
                    i++;
                }
            }
        }

        private void InitPuzzleRewards()
        {
            // Runs only for a puzzle that grants extra energy; it reuses an energy slot from the
            // task rewards if one exists, otherwise adds one with value zero.
            if (_endRoundData.IsPuzzle && _endRoundData.PuzzleAdditionalEnergy > 0)
            {
                _additionalEnergy = _endRoundData.PuzzleAdditionalEnergy;
                _puzzleTargetIndex = CheckOrCreateEmptyEnergy();
                _puzzleEnergyValue = _rewardSprites[_puzzleTargetIndex].Reward.Value;

                var energySprite = _rewardIconLibrary[ICONS_PREFIX + PlayerItem.Energy.ToString()];
                
                // One list entry and one cloned energy image per unit, e.g. 3 extra energy gives 3
                // entries and 3 images for _puzzleRewardAnimation to fly.
                for (var i = 0; i < _additionalEnergy; i++)
                {
                    _puzzleRewardsList.Add(
                        new System.Collections.Generic.KeyValuePair<LabelSprite, Sprite>(_rewardSprites[_puzzleTargetIndex], energySprite)
                    );
                    var img = CreateEnergyReward(_energyImage, _rewardSprites[_puzzleTargetIndex].Image.rectTransform);
                    _puzzleRewardAnimation.AddRewardImage(img);
                }
            }
        }

        private void PlayScoreSound(bool play)
        {
            PlaySFXScoreLoopSignal.Dispatch(play);
        }

        /// <summary>
        /// Requires SetupEndRound to have run first, because the stage coroutines read
        /// _endRoundData and the filled reward slots.
        /// </summary>
        public void DrawView()
        {
            HideRewards();
            StartCoroutine(PlayAnimations());
        }

        private IEnumerator PlayAnimations()
        {
            // Each stage is awaited, so a stage starts only after the previous one has finished or
            // been skipped.
            yield return StartCoroutine(PlayStageOne());
            yield return StartCoroutine(PlayStageTwo());
            yield return StartCoroutine(PlayStageThree());
            yield return StartCoroutine(PlayStageFour());
            yield return StartCoroutine(PlayStageFive());
            yield return StartCoroutine(PlayStageSix());
        }

        private IEnumerator PlayStageOne()
        {
            yield return StartCoroutine(animation.PlayAnimationRoutine(animation.GetClip(STAGE_ONE_CLIP)));
        }

        private IEnumerator PlayStageTwo()
        {
            // The first stage's content is swapped for the second stage's before its clip plays.
            _stage1.SetActive(false);
            _stage2.SetActive(true);
            yield return StartCoroutine(animation.PlayAnimationRoutine(animation.GetClip(STAGE_TWO_CLIP), true, () => _skipAnimations));
        }

        private IEnumerator PlayStageThree()
        {
            // Skipping is first allowed here, so the opening two clips always play in full.
            _allowSkipAnimations = true;
            if (_endRoundData.IsHOScene)
            {
                _totalScore.SetActive(!_endRoundData.HOGameModel.IsHighScore);
                _highScore.SetActive(_endRoundData.HOGameModel.IsHighScore);
                yield return StartCoroutine(animation.PlayAnimationRoutine(animation.GetClip(STAGE_THREE_CLIP), true, () => _skipAnimations));

                if (_skipAnimations)
                {
                    _scoreAndMasteryAnimator.SkipAnimations();
                }

                // Waits frame by frame until the score and mastery count-up has finished, whether
                // it ran to its end or was skipped.
                while (_scoreAndMasteryAnimator.IsAnimating)
                {
                    yield return null;
                }

                if (_endRoundData.HOGameModel.Scene.Progress.Mastery >= _endRoundData.HOGameModel.Scene.MaxPossibleMastery)
                {
                    ShowMasteredBar();
                }
                else
                {
                    _nextStarMarker.gameObject.SetActive(true);
                    // The marker goes under the next star to earn: Mastery 2 places it under the
                    // third icon, so Mastery must be below the number of icons.
                    _nextStarMarker.transform.SetParent(_masteryIcons[_endRoundData.HOGameModel.Scene.Progress.Mastery].transform);
                    _nextStarMarker.rectTransform.anchoredPosition = new Vector3(0, -90, 0);
                }
            }
        }

        private IEnumerator PlayStageFour()
        {
            // Badges do not count as scene rewards here; the reward panel shows when either the
            // task or the scene has any.
            var hoHasRewards = _endRoundData.IsHOScene &&
                               _endRoundData.HOGameModel.Rewards.Where(r => r.Type != PlayerItem.Badge).ToList().Count > 0;
            var taskHasRewards = _endRoundData.HaveTask && _endRoundData.Task.Rewards.Count > 0;
            var thereAreRewards = taskHasRewards || hoHasRewards;
            _rewards.SetActive(thereAreRewards);

            if (_endRoundData.HaveTask)
            {
                // When the player has already skipped, the task panel stays hidden and its clip
                // returns at once.
                _taskCompletedPanel.gameObject.SetActive(!_skipAnimations);
                yield return StartCoroutine(_taskAnimation.PlayAnimationRoutine(_taskAnimation.clip, true, () => _skipAnimations));
                EnableRewardsTitle();

                var numberOfRewards = 0;
                var rewardsAnimJobList = new System.Collections.Generic.List<Job>();
                foreach (var reward in _endRoundData.Task.Rewards)
                {
                    EnableReward(_rewardSprites[numberOfRewards]);
                    // A task energy slot is not animated here when puzzle energy will fly into it,
                    // since stage five animates that slot.
                    if (!_endRoundData.IsPuzzle || _endRoundData.PuzzleAdditionalEnergy < 1 || _rewardSprites[numberOfRewards].Reward.Type != PlayerItem.Energy)
                    {
                        Animation imageAnimation = _rewardSprites[numberOfRewards].Image.animation;
                        Animation labelAnimation = _rewardSprites[numberOfRewards].Label.animation;
                        // Image and label clips run as parallel jobs rather than in sequence.
                        rewardsAnimJobList.Add(Job.make(imageAnimation.PlayAnimationRoutine(imageAnimation.clip, true, () => _skipAnimations), null, true));
                        rewardsAnimJobList.Add(Job.make(labelAnimation.PlayAnimationRoutine(labelAnimation.clip, true, () => _skipAnimations), null, true));
                    }
                    numberOfRewards++;
                }
                // Polls every frame until none of the reward jobs is still running.
                while (rewardsAnimJobList.Any(j => (j != null && j.running)))
                {
                    yield return null;
                }
            }
            else if (_endRoundData.IsHOScene && thereAreRewards)
            {
                EnableRewardsTitle();
            }
        }

        private IEnumerator PlayStageFive()
        {
            //random rewards
            yield return StartCoroutine(ShowRandomRewards());
            // Random rewards are shown before puzzle rewards, then the stage five clip plays.
            yield return StartCoroutine(ShowPuzzleRewards());
            yield return StartCoroutine(animation.PlayAnimationRoutine(animation.GetClip(STAGE_FIVE_CLIP), true, () => _skipAnimations));
        }

        private IEnumerator PlayStageSix()
        {
            // Skipping is turned off before the final clip, so SkipAnimations no longer has an
            // effect.
            _allowSkipAnimations = false;
            var taskHasRewards = false;
            if (_endRoundData.HaveTask)
            {
                // Unlike stage four, badges are excluded from the task check here, so a task that
                // gives only badges counts as having no rewards.
                taskHasRewards = _endRoundData.Task.Rewards.Where(r => r.Type != PlayerItem.Badge).ToList().Count > 0;
            }
            if (_endRoundData.IsHOScene)
            {
                var hoHasRewards = _endRoundData.HOGameModel.Rewards.Where(r => r.Type != PlayerItem.Badge).ToList().Count > 0;
                // The final clip plays only when neither source has non-badge rewards; the reward
                // panel is hidden before it.
                if (!taskHasRewards && !hoHasRewards)
                {
                    _rewards.gameObject.SetActive(false);
                    yield return StartCoroutine(animation.PlayAnimationRoutine(animation.GetClip(STAGE_SIX_CLIP), true, () => _skipAnimations));
                }
            }
            else
            {
                if (!taskHasRewards)
                {
                    _rewards.gameObject.SetActive(false);
                    yield return StartCoroutine(animation.PlayAnimationRoutine(animation.GetClip(STAGE_SIX_CLIP), true, () => _skipAnimations));
                }
            }
        }

        private IEnumerator ShowRandomRewards()
        {
            if (_randomRewardsList.Count > 0)
            {
                foreach (var rewardsItem in _randomRewardsList)
                {
                    EnableReward(rewardsItem.Key);
                }
                // Each slot is enabled before the fly-in animation starts, so the rewards are
                // visible while it plays.
                yield return _randomRewardAnimation.Play(_randomRewardsList);
            }
        }

        private void EnableRewardsTitle()
        {
            _rewardsTitle.enabled = true;
        }

        private void InitializeHOSceneData()
        {
            string label;
            if (_endRoundData.IsHOScene)
            {
                label = Localization.GetText(_endRoundData.HOGameModel.Scene.CompleteId).ToUpper();
                _sceneOrTaskMasteryLabel.text = label;
                _sceneOrTaskLabel.text = label;
            }
            else
            {
                // Outside a hidden-object scene the task title is used instead of a scene name.
                label = Localization.GetText("taskcompletedtitle").ToUpper();
                _sceneOrTaskMasteryLabel.text = label;
                _sceneOrTaskLabel.text = label;
            }
        }

        private void InitializeTaskData()
        {
            string label;
            if(_endRoundData.HaveTask)
            {
                label = Localization.GetText("taskcompletedtitle").ToUpper();
                _sceneOrTaskMasteryLabel.text = label;
                _sceneOrTaskLabel.text = label;
                _sceneOrTaskCompleted.text = Localization.GetText("taskcompletedtitle").ToUpper();
            }
            else
            {
                // With no task this reads the scene model, so it needs HOGameModel to be set.
                label = Localization.GetText(_endRoundData.HOGameModel.Scene.CompleteId).ToUpper();
                _sceneOrTaskMasteryLabel.text = label;
                _sceneOrTaskLabel.text = label;
                _sceneOrTaskCompleted.text = Localization.GetText("endroundscene.stage1.scenecompletedlabel").ToUpper();
            }
        }

        private void InitializePuzzleData()
        {
            if(_endRoundData.IsPuzzle)
            {
                _puzzleRewardAnimation.gameObject.SetActive(true);

                // The energy counter starts at the puzzle's current energy reward, cast to int.
                var value = (int)_endRoundData.PuzzleGameModel.CurrentEnergyReward;
                UpdateAdditionalAmount(value);
             }
        }

        private IEnumerator ShowPuzzleRewards()
        {
            if (_puzzleRewardsList.Count > 0)
            {
                // The target slot is enabled here only when more than one slot is in use.
                if (_numberOfRewards > 1)
                {
                    foreach (var rewardsItem in _puzzleRewardsList)
                    {
                        EnableReward(rewardsItem.Key);
                    }
                }
                // The start callback counts the pile down and the end callback counts the target
                // slot up, one unit per flying image.
                yield return _puzzleRewardAnimation.Play(_puzzleRewardsList, true, StartedPuzzleRewardAnimation , EndedPuzzleRewardAnimation);

            }
        }

        /// <summary>
        /// The prototype's GameObject must carry a RandomRewardImage component; the clone takes the
        /// prototype's parent, scale and world position.
        /// </summary>
        private RandomRewardImage CreateEnergyReward(Image prototype, RectTransform targetTransform)
        {
            var reward = ((GameObject)UnityEngine.Object.Instantiate(prototype.gameObject)).GetComponent<RandomRewardImage>();
            var rt = reward.GetRectTransform();
            rt.SetParent(prototype.rectTransform.parent);
            rt.localScale = prototype.rectTransform.localScale;
            rt.anchoredPosition = Vector2.zero;
            rt.position = prototype.rectTransform.position;
            return reward;
        }

        /// <summary>
        /// Shows how many units are still to fly: with 3 extra energy, index 0 shows "x2" and index
        /// 2 shows "x0".
        /// </summary>
        private void StartedPuzzleRewardAnimation(int index)
        {
            UpdateAdditionalAmount(_endRoundData.PuzzleAdditionalEnergy - (index + 1));
        }

        private void EndedPuzzleRewardAnimation(LabelSprite target)
        {
            UpdateRewardAmount(target);
        }

        private void UpdateAdditionalAmount(int additionalEnergy)
        {
            _energyAmount.text = "x" + additionalEnergy.ToString();
        }

        private void UpdateRewardAmount(LabelSprite sprite, int amount)
        {
            _puzzleEnergyValue = amount;

            sprite.Label.text = string.Format(REWARD, Localization.GetText(sprite.Reward.LocaKey),
                                                      _puzzleEnergyValue);
        }

        private void UpdateRewardAmount(LabelSprite target)
        {
            // Each landing adds one to the running value: starting at 5 with 3 units, the label
            // reads 6, 7, then 8.
            UpdateRewardAmount(target, _puzzleEnergyValue + 1);
        }

        /// <summary>
        /// Scans every slot for one already holding energy, refreshes its label and returns its
        /// index; otherwise it adds a zero-energy reward at the next free slot and returns that
        /// index.
        /// </summary>
        private int CheckOrCreateEmptyEnergy()
        {
            for (var i = 0; i < _rewardSprites.Length; i++)
            {
                if (_rewardSprites[i].Reward != null &&
                   _rewardSprites[i].Reward.Type == PlayerItem.Energy)
                {
                    SetupReward(i, _rewardSprites[i].Reward);
                    return i;
                }
            }

            SetupReward(_numberOfRewards, new Reward(PlayerItem.Energy, 0));
            _numberOfRewards++;
            return _numberOfRewards - 1;
        }
        
        private void ShowMasteredBar()
        {

            _masteryBarSceneName.Localize(_endRoundData.HOGameModel.Scene.CompleteId); 
            _masteryPanel.SetActive(false);
            _masteryBar.SetActive(true);
        }

        /// <summary>
        /// Ignored before stage three and after stage six begins; once set, the flag stays set for
        /// the rest of the sequence.
        /// </summary>
        public void SkipAnimations()
        {
            if (_allowSkipAnimations)
            {
                _skipAnimations = true;
                SkipRandomRewardsAnimations();
                SkipPuzzleAnimations();
            }
        }

        private void SkipRandomRewardsAnimations()
        {
            if (_endRoundData.IsHOScene && _randomRewardAnimation.enabled)
            {
                _randomRewardAnimation.SkipAnimation();
            }
        }

        private void SkipPuzzleAnimations()
        {
            // Jumps straight to the final state: the pile shows "x0" and the target slot shows its
            // starting value plus all the extra energy, e.g. 5 + 3 = 8.
            if (_endRoundData.IsPuzzle && _puzzleRewardAnimation.enabled)
            {
                _puzzleRewardAnimation.SkipAnimation();
                UpdateAdditionalAmount(0);
                if (_puzzleRewardsList.Count > 0)
                {
                    UpdateRewardAmount(_rewardSprites[_puzzleTargetIndex], _rewardSprites[_puzzleTargetIndex].Reward.Value + _additionalEnergy);
                }
            }
        }
    }
}
