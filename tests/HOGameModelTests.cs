using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The rules the round's model carries: the clock and the multiplier timer, and the order in
	/// which objects fill the freed slots.
	/// </summary>
	public class HOGameModelTests
	{
		[Fact]
		public void TheClockStandsStillWhilePausedAndTheMultiplierFallsBackToOneWhenItsTimeRunsOut()
		{
			var model = new HOGameModel();
			model.UpdateElapsedTime(1f);
			Assert.Equal(1f, model.ElapsedTimeInSeconds);

			// A find at multiplier 2 sets its timer to 5.5 s, as HOItemFoundCommand does.
			model.ScoreMultiplier = 2;
			model.ScoreMultiplierRemainingTime = 5.5f;
			Assert.Equal(1f, model.ScoreMultiplierRemainingProgress);

			model.Paused = true;
			model.UpdateElapsedTime(10f);
			Assert.Equal(1f, model.ElapsedTimeInSeconds);
			Assert.Equal(2, model.ScoreMultiplier);

			model.Paused = false;
			model.UpdateElapsedTime(2.75f);
			Assert.Equal(0.5f, model.ScoreMultiplierRemainingProgress);
			model.UpdateElapsedTime(3f);
			Assert.Equal(1, model.ScoreMultiplier);
			Assert.Equal(6.75f, model.ElapsedTimeInSeconds);

			model.BaseScore = 30000;
			model.TimeScore = 1500;
			model.AccuracyScore = 800;
			Assert.Equal(32300, model.LastPlayScore);
		}

		[Fact]
		public void FreedSlotsAreFilledInTheOrderToFindAndTheRoundIsDoneWhenAllAreFound()
		{
			var objects = Enumerable.Range(0, 6).Select(i => new HOContainer { Id = "ho_" + i }).ToList();
			var model = new HOGameModel { HiddenObjectsToFind = objects, ActiveObjects = objects.Take(4).ToArray() };
			Assert.Equal(new[] { objects[4], objects[5] }, model.HiddenObjectsToActivate);

			// ho_1 found: ho_4 takes its slot.
			model.FoundObjects.Add(objects[1]);
			model.ActiveObjects[1] = model.HiddenObjectsToActivate.First();
			Assert.Same(objects[4], model.ActiveObjects[1]);
			Assert.Equal(new[] { objects[5] }, model.HiddenObjectsToActivate);
			Assert.False(model.AllObjectsFound);

			model.FoundObjects.AddRange(objects.Where(o => o != objects[1]));
			Assert.Empty(model.HiddenObjectsToActivate);
			Assert.True(model.AllObjectsFound);
		}
	}
}
