/*
 * Checks level switching and level building in Base Game by walking the player off the intro
 * island, and checks number parsing under a German culture in process. The walk runs once through
 * a Lazy and is shared by two tests, which read its save folder and last screen. The switching
 * test then starts a second run on the same home, so the game continues that save while the player
 * walks back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Xunit;

public class LevelTests
{
	// From the intro: swim right, jump onto the island and walk off its right edge into
	// islanda-050-005.
	static Lazy<GameRun> intoTheNextLevel = new Lazy<GameRun>(() =>
		GameRun.Run(GameRun.Play("normal") + "; frames 20; key D; key W; frames 300; release W; frames 60; release D; frames 60; screen; key F9; frames 1; release F9; " + GameRun.QuickSave));

	/// <summary>
	/// Each entry of a level's items array is itself a JSON string, so it is parsed again to reach
	/// the name.
	/// </summary>
	static string[] names(JsonElement level)
	{
		return level.GetProperty("items").EnumerateArray().Select(i => JsonDocument.Parse(i.GetString()).RootElement.GetProperty("name").GetString()).ToArray();
	}

	[Fact]
	public void AMapsDottedNumbersReadTheSameWhereACommaSeparatesDecimals()
	{
		lock (GameRun.InProcess)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Under de-DE the comma is the decimal separator and the dot groups digits, so a
			// culture-bound parse reads "0.5" as 5.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				LevelObject water = new LevelObject { name = "waterlevel", height = 2 };
				water.properties["waveheight"] = "0.5";
				Level level = new Level();
				level.addObject(water);
				Assert.Equal(0.5f, level.waterLevelWaveHeight);
				Assert.Equal(new[] { 0f, 0.5f }, new ColorCorrection().parseFloatArray("0.5", 1));
			}
			finally
			{
				// Restored in finally so a failed assertion does not leave the culture changed for
				// later tests.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}

	[Fact]
	public void WalkingOffTheEdgeSwitchesLevelKeepsEachLevelsItemsAndContinues()
	{
		GameRun first = intoTheNextLevel.Value;
		JsonElement arrived = first.Json("islanda/player.txt");
		Assert.Equal("islanda-050-005", arrived.GetProperty("currentLevel").GetString());
		// Arrival must leave the player at x 3.5 to 25 in the new level, and the level left behind
		// keeps its two plank_4.
		Assert.InRange(arrived.GetProperty("currentPosition").GetProperty("x").GetSingle(), 3.5f, 25);
		string[] left = names(first.Json("islanda/islanda-049-005.txt"));
		Assert.Equal(2, left.Count(n => n == "plank_4"));

		// Same home, so the saved arrival is loaded; holding A for 150 frames walks left back into
		// islanda-049-005.
		GameRun again = GameRun.Run(GameRun.Play("normal") + "; frames 20; screen; key A; frames 150; release A; frames 120; key F9; frames 1; release F9; " + GameRun.QuickSave, first.Home);
		Assert.Contains(again.LastScreen, l => l.StartsWith("object \"stick_4"));
		JsonElement back = again.Json("islanda/player.txt");
		Assert.Equal("islanda-049-005", back.GetProperty("currentLevel").GetString());
		Assert.InRange(back.GetProperty("currentPosition").GetProperty("x").GetSingle(), 99, 101);
		Assert.Equal(2, names(again.Json("islanda/islanda-049-005.txt")).Count(n => n == "plank_4"));
		// The stick_4 on the first screen must be saved in the new level's file, and the planks
		// must remain in the old one.
		Assert.Contains("stick_4", names(again.Json("islanda/islanda-050-005.txt")));
	}

	[Fact]
	public void ALevelEnteredTheFirstTimeBuildsItsObjects()
	{
		// Reads the shared run's last dump, printed just after arrival.
		string[] screen = intoTheNextLevel.Value.LastScreen;
		// Names with a closing quote count exact objects; "fish-" and "plank_" count every name
		// that starts that way.
		Func<string, int> count = name => screen.Count(l => l.StartsWith("object \"" + name));
		Assert.Equal(1, count("stick_4\""));
		Assert.Equal(3, count("flint\"")); // the spawner's two and the one on the shelf
		Assert.Equal(8, count("fish-"));
		Assert.Equal(1, count("tree\""));
		Assert.Equal(1, count("secret\""));
		Assert.True(count("plank_") >= 4, "bridge, pier and support planks");
		Assert.True(count("anchor_link") >= 4, "their links");
		Assert.True(names(intoTheNextLevel.Value.Json("islanda/islanda-050-005.txt")).Count(n => n == "rope") >= 6, "rope, vertical rope and vines");
	}
}
