using Alsanor.HiddenGame.Model.UI;
using Xunit;

namespace HiddenGame.Tests
{
	public class StartUpTests
	{
		[Fact]
		public void StartUpReachesTheMainMenuWithTheBundledEpisode()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal("oberon_part1", game.Player.CurrentEpisode.Id);
			}
		}
	}
}
