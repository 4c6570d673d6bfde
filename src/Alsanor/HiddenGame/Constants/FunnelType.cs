namespace Alsanor.HiddenGame.Constants {
	/// <summary>
	/// Member names are lowercase on purpose because they appear as event names, so renaming one
	/// changes the tracked event.
	/// </summary>
	public enum FunnelType {
		task_start, 		// when the task is started through clicking the episode select page
		task_complete, 		// when all puzzles in the task have been completed
		item_found, 		// when all objects of one kind were found
		puzzle_start, 		// when the first time an user starts a puzzle
		puzzle_tutorial_start,	// when the first time an userstarts a tutorial for a puzzle
		timer_started, 		// when the user starts a time limited task
		episodegate_skipped, 	// when the user skips the wait to play the next episode
		episodegate_gift_cash, 		// when the user receives cash from being at a red episode
		movie_start,		// when a movie is started
		movie_end,		// when a movie is ended abnormally
		scene_discovered,	// user asks score cam (always in chapter order
		dialogue_start, 
		dialogue_complete, 		
		score_continue, //user continues from score cam with in-game rewards
		grinded_badge_req_for_task, //user played task with fulfilled badge requirement (implies grinded currencies) [energy = 0; cash = 0; task_started/puzzles_started != 0]
		gameloop_tutorial, //user has to choose between play and switch scenes
		play_now_next_episode, //next episode with time limit when soft currency > 0 (after play now; timer task) or next episode with cash > 0 (after episodegate skip)
		Dialog01, Dialog02, //a line of a dialogue before the first task is done, and after it
	};
}//Alsanor.HiddenGame.Constants
