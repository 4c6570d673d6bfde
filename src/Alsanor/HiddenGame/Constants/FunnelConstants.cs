/*
 * Lists the tracked progress milestones in order, each an identifier paired with a number, and
 * exposes the first two and the last as shortcuts along with a fixed threshold number. The list is
 * built once during static initialization and is read by index, and the shortcut fields are taken
 * from it at that time.
 */
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Constants {
	public class FunnelConstants {

		/// <summary>
		/// Numbers rise strictly with list order, with gaps that let a step sit between two others,
		/// as 382 and 385 do between 380 and 390. Readonly only stops reassignment of the field, so
		/// entries can still be added or removed.
		/// </summary>
		public static readonly List<FunnelStep> STEPS = new List<FunnelStep>() {
			new FunnelStep("init_start", 1),
			new FunnelStep("init_done", 10),
			new FunnelStep("episode0.task1.movie_start", 20),
			new FunnelStep("episode0.task1.movie_end", 30),
			new FunnelStep("episode0.task2.dialogue_start.1", 40),
			new FunnelStep("episode0.task2.dialogue_start.2", 50),
			new FunnelStep("episode0.task2.dialogue_start.3", 60),
			new FunnelStep("episode0.task2.dialogue_start.4", 70),
			new FunnelStep("episode0.task2.dialogue_start.5", 80),
			new FunnelStep("episode0.task2.scene1.item_found.1", 90),
			new FunnelStep("episode0.task2.scene1.item_found.2", 100),
			new FunnelStep("episode0.task2.scene1.item_found.3", 110),
			new FunnelStep("episode0.task2.scene1.item_found.4", 120),
			new FunnelStep("episode0.task2.scene1.item_found.5", 130),
			new FunnelStep("episode0.task2.scene1.item_found.6", 140),
			new FunnelStep("episode0.task2.dialogue_complete.1", 150),
			new FunnelStep("episode0.task2.dialogue_complete.2", 160),
			new FunnelStep("episode0.task2.dialogue_complete.3", 170),
			new FunnelStep("episode0.task2.task_complete", 180),
			new FunnelStep("episode0.task2.score_continue", 190),
			new FunnelStep("episode0.task3.task_start", 200),
			new FunnelStep("episode0.task3.dialogue_complete.1", 210),
			new FunnelStep("episode0.task3.dialogue_complete.2", 220),
			new FunnelStep("episode0.task3.dialogue_complete.3", 230),
			new FunnelStep("episode0.task3.task_complete", 240),
			new FunnelStep("episode0.scene2.scene_discovered", 250),
			new FunnelStep("episode0.task4.task_start", 260),
			new FunnelStep("episode0.task4.task_complete", 270),
			new FunnelStep("episode0.task4.score_continue", 280),
			new FunnelStep("episode0.task5.task_start", 290),
			new FunnelStep("episode0.task5.task_complete", 300),
			new FunnelStep("episode0.task5.score_continue", 310),
			new FunnelStep("episode0.task6.timer_started", 320),
			new FunnelStep("episode0.task6.task_start", 330),
			new FunnelStep("episode0.task6.task_complete", 340),
			new FunnelStep("episode0.task7.task_start", 350),
			new FunnelStep("episode0.task8.task_start", 360),
			new FunnelStep("episode0.task9.task_start", 370),
			new FunnelStep("episode0.task10.task_start", 380),
			new FunnelStep("episode0.task11.gameloop_tutorial", 382),
			new FunnelStep("episode0.task11.grinded_badge_req_for_task", 385),
			new FunnelStep("episode0.task11.task_start", 390),
			new FunnelStep("episode0.task11.puzzle_tutorial_start", 400),
			new FunnelStep("episode0.task11.puzzle_start", 410),
			new FunnelStep("episode0.task11.task_complete", 420),
			new FunnelStep("episode0.task12.movie_start", 430),
			new FunnelStep("episode0.trailer.movie_start", 440),
			new FunnelStep("episode0.episodegate_gift_cash", 450),
			new FunnelStep("episode0.episode1.episodegate_skipped", 460),
			new FunnelStep("episode0.play_now_next_episode", 464),
			new FunnelStep("episode1.task1.movie_start", 466),
			new FunnelStep("episode1.task2.dialogue_start.1", 468),
			new FunnelStep("episode1.task2.scene1.item_found.1", 470)
		};

		/// <summary>
		/// Static initializers run in textual order, so STEPS must stay declared above these or
		/// indexing it would throw during type initialization.
		/// </summary>
		public static FunnelStep INIT_START = STEPS[0];
		public static FunnelStep INIT_DONE = STEPS[1];
		/// <summary>
		/// This is a plain number, not read from STEPS. It matches episode0.task10.task_start, the
		/// step right before the game loop tutorial at 382, and must be changed by hand if those
		/// numbers move.
		/// </summary>
		public static int BEFORE_GAME_LOOP_TUTORIAL_STEP = 380;

		public static FunnelStep LastStep {
			// This is currently episode1.task2.scene1.item_found.1 at 470, and an empty list would
			// make it throw ArgumentOutOfRangeException.
			get { return STEPS[STEPS.Count-1];}
		}
	}

	public class FunnelStep {
		public string identifier;
		public int number;

		/// <summary>
		/// Leaves identifier null and number 0.
		/// </summary>
		public FunnelStep(){}

		public FunnelStep(string identifier, int number) {
			this.identifier = identifier;
			this.number = number;
		}
	}
}
