/*
 * Checks how each mode starts, mostly by reading the player.txt and level files written by a
 * closing quick-save: Base Game's fade and raft start, Free Build's start tile, and Random's level
 * naming. One test steps Audio's static fade in process, under the shared lock.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

public class NewGameTests
{
	static float at(JsonElement v, string axis) { return v.GetProperty(axis).GetSingle(); }

	[Fact]
	public void TheIntrosSoundFadeEndsWithTheMusicTurnedDown()
	{
		lock (GameRun.InProcess)
		{
			// Begins at a full fade with music volume 0 and ticks update until the fade reaches 0,
			// capped at 4000 ticks so a fade that never ends fails the asserts instead of hanging.
			Audio.musicMasterVolume = 0;
			Audio.introVolumeFade = 1;
			for (int tick = 0; tick < 4000 && Audio.introVolumeFade > 0; tick++) Audio.update();
			Assert.Equal(0, Audio.introVolumeFade);
			Assert.Equal(0, Audio.musicVolume);
		}
	}

	[Fact]
	public void BaseGameFadesOutThenShowsTheIntroOnTheRaft()
	{
		GameRun run = GameRun.Run("frames 200; click start; frames 100; click normal; frames 85; screen; frames 20; screen; " + GameRun.QuickSave, args: "--editor");
		// Output before the last header must contain a fade at 0.8, so the screen darkened before
		// the intro.
		string fading = run.Output.Substring(0, run.Output.LastIndexOf("screen at frame"));
		Assert.Contains("fade 0.8", fading);
		Assert.Contains(run.LastScreen, l => l.StartsWith("text \"Thirsty\""));
		Assert.DoesNotContain(run.LastScreen, l => l.StartsWith("element \"start\"") || l.StartsWith("text \"Checking"));

		JsonElement player = run.Json("islanda/player.txt");
		Assert.Equal("islanda-049-005", player.GetProperty("currentLevel").GetString());
		JsonElement position = player.GetProperty("currentPosition");
		Assert.InRange(at(position, "x"), 75.3f, 75.6f);
		Assert.InRange(at(position, "y"), 62.5f, 63.5f);
		Assert.Equal("LevelWeatherStormy", player.GetProperty("weather").GetString());
		// Thirst is read from the saved ItemPropertyThirst and must be 16000 to 16010 right after
		// the start.
		Assert.InRange(run.PlayerProperty("islanda", "ItemPropertyThirst").GetProperty("thirst").GetSingle(), 16000, 16010);

		// Items are nested JSON strings; those saved at x 74 to 80 with y above 61 form the raft,
		// sorted by name for the exact comparison.
		string[] raft = run.Json("islanda/islanda-049-005.txt").GetProperty("items").EnumerateArray()
			.Select(i => JsonDocument.Parse(i.GetString()).RootElement)
			.Where(i => at(i.GetProperty("position"), "x") > 74 && at(i.GetProperty("position"), "x") < 80 && at(i.GetProperty("position"), "y") > 61)
			.Select(i => i.GetProperty("name").GetString()).OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "anchor_link", "plank_4", "plank_4" }, raft);
	}

	[Fact]
	public void FreeBuildStartsOnItsStartTileAndRefusesAMissingMap()
	{
		// F9 followed by typing x asks for a map that is not there; the run must go on without an
		// exception and keep the player on the start tile.
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; key F9; frames 1; release F9; type x\\n; frames 5; " + GameRun.QuickSave, args: "--editor");
		JsonElement player = run.Json("housing/player.txt");
		Assert.Equal("housing-050-005", player.GetProperty("currentLevel").GetString());
		Assert.Equal(22, at(player.GetProperty("currentPosition"), "x"));
		Assert.InRange(at(player.GetProperty("currentPosition"), "y"), 62.5f, 63);
		Assert.DoesNotContain("Exception", run.Errors);
	}

	[Fact]
	public void RandomLoadsTheBaseMapUnderTheGridName()
	{
		GameRun run = GameRun.Run(GameRun.Play("random") + "; screen; " + GameRun.QuickSave, args: "--editor");
		// The text after the last header must hold a fade of 1.00.
		Assert.Contains("fade 1.00", run.Output.Substring(run.Output.LastIndexOf("screen at frame")));
		JsonElement player = run.Json("random/player.txt");
		Assert.Equal("random-050-005", player.GetProperty("currentLevel").GetString());
		// The mod id is saved as random as well as the level name.
		Assert.Equal("random", player.GetProperty("currentMod").GetProperty("id").GetString());
		Assert.Equal(17, at(player.GetProperty("currentPosition"), "x"));
	}
}
