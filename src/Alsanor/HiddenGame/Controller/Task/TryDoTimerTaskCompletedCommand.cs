/*
 * Tries to finish a timed task whose timer may still be running by charging its cash skip price.
 * Paying deducts cash, records the skip and an in-game purchase, and ends the timer. It then
 * retains the command until the spend animation reports completion, which holds the sequence.
 * Without enough cash it shows an out-of-cash prompt and fails.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Controller.Task
{
    public class TryDoTimerTaskCompletedCommand : Command
    {
        [Inject]
        public ITask Task { get; set; }

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public Model.Player.GameState GameState { get; set; }

        [Inject]
        public ITrackingService TrackingService { get; set; }

        [Inject]
        public ShowOutOfItemSignal ShowOutOfItemSignal { get; set; }

        [Inject]
        public TimerPriceConfigManager TimerPriceConfigManager { get; set; }

        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }

        [Inject]
        public ShowSpendItemMenuSignal ShowSpendItemMenuSignal { get; set; }

        [Inject]
        public SpendItemAnimationCompletedSignal SpendItemAnimationCompletedSignal { get; set; }

        public override void Execute ()
        {
            // Set before any check, so the state changes even when the command then fails for lack
            // of cash.
            GameState.TaskState = TaskState.before_complete_dialogue;

            if (!Task.Progress.CanBeCompleted) {
                var skipPrice = TimerPriceConfigManager.GetSkipPrice(Task as ITimedTask); 
                // With 50 cash and a skip price of 30, cash becomes 20; with 20 cash against 30,
                // the else branch runs.
                if (Player.Cash >= skipPrice) {
                    Player.Cash -= skipPrice;
                   
                   var timedTask = Task as ITimedTask;
                    TrackingService.TrackTimerTaskTimeSkipped(timedTask, skipPrice);
                    TrackingService.TrackInGamePurchase(PlayerItem.TaskTimerSkip, skipPrice, 1);

                    timedTask.Progress.CompleteTimeNow();
                    ShowCashSpendAnimation(skipPrice);
                }
                else{
                    ShowOutOfItemSignal.Dispatch(PlayerItem.Cash);
                    Fail();
                    return;
                }
            }

            // Reached when the timer had already finished and also after a paid skip, while the
            // spend animation may still be playing.
            TrackFunnelSignal.Dispatch(FunnelType.task_start.ToString(), true);
        }

        void ShowCashSpendAnimation(int skipPrice)
        {
            // Retained before the listener and dispatch, so the command stays alive however soon
            // the completion signal fires.
            Retain();
            SpendItemAnimationCompletedSignal.AddListener(HandleAnimationComplete);
            ShowSpendItemMenuSignal.Dispatch(PlayerItem.Cash, skipPrice);
        }

        void HandleAnimationComplete()
        {
            SpendItemAnimationCompletedSignal.RemoveListener(HandleAnimationComplete);
            // Releasing lets the held sequence continue once the animation is done.
            Release();
        }
    }
}
