/*
 * Each test scripts keyboard, mouse and frame steps through GameRun, then checks either the text
 * screens it printed or the player file it saved. Screens are read for ambient light and for the
 * weather objects present, while the saved player.txt carries the day time and the weather timers.
 * One test edits the first run's save and continues it in a second run from the same home, so the
 * timers cross a save and a load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

public class WeatherTests
{
	/// <summary>
	/// Output is cut at each "screen at frame" marker; Skip(1) drops the text before the first
	/// screen, and each screen becomes its list of lines.
	/// </summary>
	static List<string[]> screens(GameRun run) { return run.Output.Split("screen at frame").Skip(1).Select(s => s.Split('\n')).ToList(); }

	/// <summary>
	/// Takes the second space-separated token of the screen's first "ambient" line, so "ambient 0.6
	/// ..." gives 0.6.
	/// </summary>
	static float red(string[] screen) { return float.Parse(screen.First(l => l.StartsWith("ambient")).Split(' ')[1]); }

	[Fact]
	public void TheDayTurnsToNightAndTheLightWithIt()
	{
		// T (a developer key) runs the level's time 25 times faster.
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; screen; " + GameRun.QuickSave + "; key T; frames 600; release T; screen; " + GameRun.QuickSave, args: "--editor");
		List<string[]> s = screens(run);
		Assert.True(red(s[0]) > 0.5f, "morning light");
		Assert.True(red(s[1]) < 0.3f, "night");
		Assert.True(run.Json("housing/player.txt").GetProperty("time").GetSingle() > 0.9f);
	}

	[Fact]
	public void TheWeatherChangesWhenItsTimeComesAndItsTimersAreSavedAndRestored()
	{
		GameRun first = GameRun.Run(GameRun.Play("housing") + "; frames 30; " + GameRun.QuickSave, args: "--editor");
		first.Edit("housing/player.txt", saved =>
		{
			Assert.Equal(10000, (int)saved["weatherMaxTicks"]);
			// With the ticks ten short of the saved maximum of 10000, the 30 frames of the next
			// run reach it. The timer then restarts, so the ticks fall to 0–200 and the maximum
			// changes within 5000–14999.
			saved["weatherTicks"] = 9990;
		});

		GameRun again = GameRun.Run(GameRun.Play("housing") + "; frames 30; " + GameRun.QuickSave, first.Home, "--editor");
		JsonElement player = again.Json("housing/player.txt");
		Assert.InRange(player.GetProperty("weatherTicks").GetInt32(), 0, 200);
		Assert.InRange(player.GetProperty("weatherMaxTicks").GetInt32(), 5000, 14999);
		Assert.NotEqual(10000, player.GetProperty("weatherMaxTicks").GetInt32());
	}

	[Fact]
	public void HailAndStormsBringTheirHailAndDebris()
	{
		// F9 turns the developer keys on; U brings hail, I a storm.
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; key F9; frames 1; release F9; key U; frames 1; release U; key T; frames 200; release T; frames 30; screen; "
			+ "key I; frames 1; release I; key T; frames 200; release T; frames 30; screen; frames 20; screen; frames 20; screen; frames 20; screen");
		List<string[]> s = screens(run);
		Assert.Contains(s[0], l => l.StartsWith("object \"hailstone(Clone)\""));
		Assert.Contains(s[1], l => l.StartsWith("object \"stormdebris(Clone)\""));
		// Raindrops are looked for across every screen from the storm on, not in one screen alone.
		Assert.Contains(s.Skip(1).SelectMany(x => x), l => l.StartsWith("object \"raindrop(Clone)\""));
	}

	[Fact]
	public void AContainerFillsUnderAWaterfallAndPoursOutUpsideDown()
	{
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; frames 160; key LeftAlt; frames 2; screen; release LeftAlt; "
			+ "mouse 1048 258; frames 2; down 0; frames 15; mouse 1100 400; frames 5; key Q; frames 60; release Q; frames 5; up 0; frames 30; key LeftAlt; frames 2; screen", args: "--editor");
		List<string[]> s = screens(run);
		Assert.Contains(s[0], l => l.StartsWith("text \"Full Bucket\\nContaining Fresh\\nWater\""));
		Assert.Contains(s[1], l => l.StartsWith("text \"Empty Bucket\""));
	}
}
