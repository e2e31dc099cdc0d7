/*
 * Tests the developer keys by running the game on command strings and checking its output, its
 * error log and its saved JSON. F9 has to be pressed before I, O, P and F10 act. F1 starts and
 * saves the base game, a level field and the arrow keys switch levels, and R reloads the level.
 * Some tests run a second time on the first run's home folder, so that the second run starts from
 * the first run's saves.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class DeveloperTests
{
	/// <summary>
	/// Each press takes five frames: the key is held for two frames and the game then runs three
	/// more.
	/// </summary>
	static string press(string key) { return "key " + key + "; frames 2; release " + key + "; frames 3; "; }

	/// <summary>
	/// Types sixteen \b sequences so that the level field is empty before a new name is typed.
	/// </summary>
	const string clearField = "type \\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b; ";

	[Fact]
	public void F1InTheMenuStartsTheBaseGameAndF1InTheGameSaves()
	{
		// F1 starts at once: within its five frames the intro's raft is up; started again, F1 continues the save.
		GameRun run = GameRun.Run("frames 100; " + press("F9") + press("F1") + "screen; frames 100; " + GameRun.QuickSave + "; frames 30; screen");
		Assert.DoesNotContain("Exception", run.Errors);
		// Index 1 of the split is the first dump, taken right after F1.
		Assert.Contains(run.Output.Split("screen at frame")[1].Split('\n'), l => l.StartsWith("object \"plank_4\""));
		JsonElement player = run.Json("islanda/player.txt");
		Assert.Equal("islanda-049-005", player.GetProperty("currentLevel").GetString());
		Assert.Equal("islanda", player.GetProperty("currentMod").GetProperty("id").GetString());
		// The same home folder is used, so this F1 loads the save made above, and planks now show
		// up as clones.
		GameRun again = GameRun.Run("frames 100; " + press("F9") + press("F1") + "screen", run.Home);
		Assert.Contains(again.LastScreen, l => l.StartsWith("object \"plank_4(Clone)\""));
	}

	[Fact]
	public void DeveloperKeysActOnlyOnceF9IsPressed()
	{
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; " + press("I") + "frames 5; screen; " + press("F9") + press("I") + press("O") + GameRun.QuickSave);
		string before = run.Output.Substring(0, run.Output.IndexOf("screen at frame"));
		Assert.DoesNotContain("Total item count", before);
		Assert.Contains("Total item count", run.Output.Substring(run.Output.IndexOf("screen at frame")));
		Assert.Equal("LevelWeatherRain", run.Json("housing/player.txt").GetProperty("weather").GetString());

		GameRun next = GameRun.Run(GameRun.Play("housing") + "; " + press("F9") + press("P") + press("F10") + "frames 100; " + GameRun.QuickSave, run.Home);
		JsonElement player = next.Json("housing/player.txt");
		Assert.Equal(string.Empty, player.GetProperty("weather").GetString());
		// After F10 and 100 frames, thirst is at most 120.
		Assert.InRange(next.PlayerProperty("housing", "ItemPropertyThirst").GetProperty("thirst").GetSingle(), 0, 120);
	}

	[Fact]
	public void TheLevelFieldSwitchesToANamedLevelAndTheArrowsToANeighbour()
	{
		// The unknown name comes first and must raise no exception; islanda-050-005 follows it,
		// and then LeftArrow.
		GameRun run = GameRun.Run(GameRun.Play("normal") + "; frames 20; " + press("F9") + clearField + "type nosuchlevel\\n; frames 5; " + clearField
			+ "type islanda-050-005\\n; frames 20; " + press("LeftArrow") + "frames 20; " + GameRun.QuickSave);
		Assert.DoesNotContain("Exception", run.Errors);
		string mode = Path.Combine(run.SaveFolder, "islanda");
		Assert.True(File.Exists(Path.Combine(mode, "islanda-049-005.txt")), "049 was left for 050");
		Assert.True(File.Exists(Path.Combine(mode, "islanda-050-005.txt")), "050 was left by the arrow");
		Assert.Equal("islanda-049-005", run.Json("islanda/player.txt").GetProperty("currentLevel").GetString());
	}

	[Fact]
	public void F12AndAltF4QuitAndCommandTabQuitsOnlyOnTheMac()
	{
		Assert.DoesNotContain("screen at frame", GameRun.Run("frames 50; key F12; frames 5; screen").Output);
		Assert.DoesNotContain("screen at frame", GameRun.Run("frames 50; key LeftAlt; key F4; frames 5; screen").Output);
		Assert.DoesNotContain("screen at frame", GameRun.Run("frames 50; key LeftCommand; key Tab; frames 5; screen", args: "--platform OSXPlayer").Output);
		// Without the OSXPlayer platform, Command-Tab leaves the game running.
		Assert.Contains("screen at frame", GameRun.Run("frames 50; key LeftCommand; key Tab; frames 5; screen").Output);
	}

	[Fact]
	public void RPutsTheLevelBackAsItsMapHasIt()
	{
		// Only the plank at 808 252 is dragged away, to 500 150, before R is pressed.
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; frames 60; mouse 808 252; frames 2; down 0; frames 15; mouse 500 150; frames 20; up 0; frames 60; screen; "
			+ press("R") + "frames 25; screen", args: "--editor");
		string[] moved = run.Output.Split("screen at frame")[1].Split('\n'), reloaded = run.Output.Split("screen at frame")[2].Split('\n');
		Assert.Single(moved, l => l.StartsWith("object \"plank_4\" at 4"));
		// After R, all three shelf planks stand at x 7xx or 8xx again, where CraftingTests stores
		// them.
		Assert.Equal(3, reloaded.Count(l => l.StartsWith("object \"plank_4\" at 7") || l.StartsWith("object \"plank_4\" at 8")));
	}
}
