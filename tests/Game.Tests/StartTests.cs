/*
 * Boots the game for 200 frames and checks the main menu's texts, a fade at 0.00 in the output and
 * that no exception was printed.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootsToTheMainMenu()
	{
		GameRun run = GameRun.Run("frames 200; screen");
		string[] screen = run.LastScreen;
		Assert.Contains(screen, l => l.StartsWith("text \"Checking for Updates"));
		Assert.Contains(screen, l => l.StartsWith("text \"Start\""));
		Assert.Contains(screen, l => l.StartsWith("text \"Sound\""));
		Assert.Contains(screen, l => l.StartsWith("text \"Music\""));
		Assert.Contains("fade 0.00", run.Output);
		Assert.DoesNotContain("Exception", run.Errors);
	}
}
