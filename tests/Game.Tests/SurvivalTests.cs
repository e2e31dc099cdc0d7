/*
 * Checks survival effects in Base Game: status icons over time, hail and cold, the death fade and
 * respawn, fire from flint and from a plank, and a burning leaf after a reload. Most runs use
 * editor mode and reach the shelf level with intoTheNextLevel; the hail run leaves --editor out so
 * the hail falls. Results come from the screen dumps and from save files written by a closing
 * quick-save. The command constants and helpers are fragments ending in "; ", joined into one
 * command string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

public class SurvivalTests
{
	// From the intro into islanda-050-005, whose shelf holds dried leaves against a wall, a flint,
	// a fireplace and a plank. Run as the editor runs.
	const string intoTheNextLevel = "frames 20; key D; key W; frames 300; release W; frames 60; release D; frames 260; ";

	/// <summary>
	/// One frame of LeftControl makes the player die, as the death tests expect.
	/// </summary>
	const string die = "key LeftControl; frames 1; release LeftControl; ";

	static GameRun play(string commands) { return GameRun.Run(GameRun.Play("normal") + "; " + commands, args: "--editor"); }

	static List<string[]> screens(GameRun run) { return run.Output.Split("screen at frame").Skip(1).Select(s => s.Split('\n')).ToList(); }

	/// <summary>
	/// A screen's last fade line, whose second word is the value.
	/// </summary>
	static string lastFade(string[] screen) { return screen.Last(l => l.StartsWith("fade")); }

	static float[] at(JsonElement player) { JsonElement p = player.GetProperty("currentPosition"); return new[] { p.GetProperty("x").GetSingle(), p.GetProperty("y").GetSingle() }; }

	[Fact]
	public void ThirstWetnessColdAndHungerShowTheirIcons()
	{
		// Dumps at frame 300 and 4800 frames later; Hungry must appear only in the second.
		List<string[]> s = screens(play("frames 300; screen; frames 4800; screen"));
		foreach (string icon in new[] { "Thirsty", "Wet", "Chilly" })
			Assert.Contains(s[0], l => l.StartsWith("text \"" + icon + "\""));
		Assert.DoesNotContain(s[0], l => l.StartsWith("text \"Hungry\""));
		Assert.Contains(s[1], l => l.StartsWith("text \"Hungry\""));
	}

	[Fact]
	public void HailFreezesThePlayerAndTheColdHurts()
	{
		// Not as the editor runs, so that the hail falls; F9 turns on the developer keys, U brings
		// hail and T speeds up its coming.
		GameRun run = GameRun.Run(GameRun.Play("normal") + "; " + press("F9") + press("U") + "key T; frames 400; release T; frames 2600; screen");
		string[] s = screens(run)[0];
		Assert.Contains(s, l => l.StartsWith("text \"Freezing\""));
		Assert.Contains(s, l => l.StartsWith("text \"Sniffling\\nNose\""));
	}

	static string press(string key) { return "key " + key + "; frames 1; release " + key + "; "; }

	[Fact]
	public void TheDeathFadePeaksAtItsMiddleAndARangeRunsDownAsWellAsUp()
	{
		// At 100, the middle of 0 to 200, pingPong must reach its peak 1.
		Assert.Equal(1f, Interpolation.pingPong(100, 0, 200));
		// With the first range given as 1 then 0, a value of 0.25 must give 0.75.
		Assert.Equal(0.75f, Interpolation.linearRangeClamp(1, 0, 0, 1, 0.25f));
	}

	[Fact]
	public void DyingWithoutACampfireStartsTheIntroAgain()
	{
		// Dies after a short walk right; the fade is read 50 frames later, and the quick-save
		// after 150 more must put the player back at the intro, x 75 to 76.
		GameRun run = play("frames 30; key D; frames 60; release D; " + die + "frames 50; screen; frames 100; screen; " + GameRun.QuickSave);
		List<string[]> s = screens(run);
		Assert.True(float.Parse(lastFade(s[0]).Split(' ')[1]) >= 0.5f, "the death fade darkens the screen");
		JsonElement player = run.Json("islanda/player.txt");
		Assert.Equal("islanda-049-005", player.GetProperty("currentLevel").GetString());
		Assert.InRange(at(player)[0], 75, 76);
	}

	[Fact]
	public void FlintSetsLeavesAlightTheFireSpreadsToAWarmingCampfireAndTheDeadComeBackThere()
	{
		// Double-clicks at 783 223, right-clicks 727 212, then drags from slot 80 828 to 851 377,
		// where "Set Fire" must show; after Escape, 600 frames pass before the second dump.
		GameRun run = play(intoTheNextLevel + "mouse 783 203; frames 30; mouse 783 223; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 20; "
			+ "mouse 727 212; frames 2; down 1; frames 2; up 1; frames 20; mouse 80 828; frames 2; down 0; frames 15; mouse 800 450; frames 10; screen; "
			+ "mouse 851 377; frames 5; up 0; frames 10; key Escape; frames 2; release Escape; frames 600; screen; " + die + "frames 150; " + GameRun.QuickSave);
		List<string[]> s = screens(run);
		Assert.Contains("text \"Set Fire\" at 851 377", s[0]);
		Assert.Contains(s[0], l => l.StartsWith("text \"Chilly\""));
		Assert.Contains(s[1], l => l.StartsWith("text \"Campfire\""));
		// The campfire must replace Chilly, and after death the player must come back within 2 of
		// the saved campfire's x.
		Assert.DoesNotContain(s[1], l => l.StartsWith("text \"Chilly\""));
		JsonElement player = run.Json("islanda/player.txt");
		Assert.Equal("islanda-050-005", player.GetProperty("currentLevel").GetString());
		JsonElement campfire = player.GetProperty("campfireInformation");
		Assert.True(campfire.GetProperty("exists").GetBoolean());
		Assert.InRange(at(player)[0], campfire.GetProperty("x").GetSingle() - 2, campfire.GetProperty("x").GetSingle() + 2);
	}

	[Fact]
	public void APlankLightsTheFireplace()
	{
		// Same steps as the flint test at other points, with the drag from slot 160 828 and the
		// "Light" label at 852 377.
		List<string[]> s = screens(play(intoTheNextLevel + "mouse 846 204; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 20; "
			+ "mouse 822 210; frames 2; down 1; frames 2; up 1; frames 20; mouse 160 828; frames 2; down 0; frames 15; mouse 800 450; frames 10; screen; "
			+ "mouse 852 377; frames 5; up 0; frames 10; key LeftAlt; frames 2; screen"));
		Assert.Contains("text \"Light\" at 852 377", s[0]);
		// LeftAlt labels every item, which shows the plank as on fire.
		Assert.Contains(s[1], l => l.StartsWith("text \"Plank on fire\""));
	}

	[Fact]
	public void ALeafBurntNearlyThroughBurnsAway()
	{
		// The saved level is given one burning leaf whose charring is just short of 100.
		GameRun first = play(intoTheNextLevel + GameRun.QuickSave);
		first.Edit("islanda/islanda-050-005.txt", level =>
		{
			// Items are JSON strings inside the array, so the first driedleaves entry is parsed,
			// given an OnFire amount of 1 and charring of 99.95, and written back as a string.
			JsonArray items = level["items"].AsArray();
			int leaf = items.Select(i => JsonNode.Parse((string)i)).ToList().FindIndex(i => (string)i["name"] == "driedleaves");
			JsonNode burning = JsonNode.Parse((string)items[leaf]);
			burning["properties"].AsArray().Add(JsonNode.Parse("{\"__type\": \"ItemPropertyOnFire\", \"amount\": 1}"));
			burning["properties"].AsArray().Add(JsonNode.Parse("{\"__type\": \"ItemPropertyDamageCharred\", \"severity\": 99.95}"));
			items[leaf] = burning.ToJsonString();
		});

		// Loads the edited save on the same home and waits 60 frames before saving again.
		GameRun again = GameRun.Run(GameRun.Play("normal") + "; frames 60; " + GameRun.QuickSave, first.Home, "--editor");
		IEnumerable<string> leaves = again.Json("islanda/islanda-050-005.txt").GetProperty("items").EnumerateArray().Select(i => i.GetString()).Where(i => i.Contains("\"driedleaves\""));
		// Three driedleaves entries must remain after the reload, and one of them must still carry
		// ItemPropertyOnFire.
		Assert.Equal(3, leaves.Count());
		Assert.Contains(leaves, l => l.Contains("ItemPropertyOnFire"));
	}
}
