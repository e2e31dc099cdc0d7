/*
 * Drives Free Build in editor mode through GameRun with mouse, key and wheel commands, then reads
 * the printed screen dumps to check item labels, dragging, the slot bar and a full inventory. Each
 * child-process test calls GameRun.Run without a home, so it gets a fresh save folder. The helpers
 * return command fragments that end in "; " so they can be chained, and screens splits the output
 * so the asserts can index dumps in order. One test instead runs Item code inside the test process
 * under GameRun.InProcess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// On the Free Build shelf: flint, three plank_4, premade_hammer, musilibar, bandages, cape. Run as
// the editor runs, with no rocks or storm debris strewn about.
public class InventoryTests
{
	/// <summary>
	/// Sixty frames of waiting after the mode is entered, before the test's own commands; the
	/// trailing "; " lets those commands follow directly.
	/// </summary>
	const string onTheShelf = "frames 60; ";

	/// <summary>
	/// Play's string has no trailing separator, so "; " is joined between it and the rest.
	/// </summary>
	static GameRun play(string commands) { return GameRun.Run(GameRun.Play("housing") + "; " + onTheShelf + commands, args: "--editor"); }

	/// <summary>
	/// Two press-and-release pairs of button 0, a few frames apart, make the double click; the
	/// closing 25 frames pass before the next command.
	/// </summary>
	static string doubleClick(int x, int y) { return "mouse " + x + " " + y + "; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 25; "; }

	static string press(string key) { return "key " + key + "; frames 2; release " + key + "; frames 5; "; }

	// The screen lines of each "screen" command, in order.
	static List<string[]> screens(GameRun run)
	{
		// Splitting on the header removes it, so each array starts with the rest of the header
		// line; Skip(1) drops whatever was printed before the first dump.
		return run.Output.Split("screen at frame").Skip(1).Select(s => s.Split('\n')).ToList();
	}

	static float[] at(string[] screen, string line)
	{
		// First throws when no line starts with the prefix, which fails the test.
		string found = screen.First(l => l.StartsWith(line));
		// The last two space-separated words as x and y: "object \"plank_4\" at 640 828" gives
		// [640, 828].
		return found.Split(' ').Reverse().Take(2).Reverse().Select(float.Parse).ToArray();
	}

	[Fact]
	public void PointingAtAnItemLabelsItAndPointingAwayTakesTheLabelAway()
	{
		GameRun run = play("mouse 808 252; frames 30; screen; mouse 300 500; frames 5; screen");
		List<string[]> s = screens(run);
		Assert.Contains(s[0], l => l.StartsWith("text \"Plank\\n(Construction\\nmaterial)\""));
		Assert.DoesNotContain(s[1], l => l.StartsWith("text \"Plank"));
	}

	[Fact]
	public void HoldingLeftAltLabelsEveryItemWithItsName()
	{
		GameRun run = play("key LeftAlt; frames 3; screen; release LeftAlt; frames 3; screen");
		List<string[]> s = screens(run);
		foreach (string name in new[] { "Flint", "Plank", "Hammer", "Bandages" })
			Assert.Contains(s[0], l => l.StartsWith("text \"" + name + "\""));
		Assert.DoesNotContain(s[1], l => l.StartsWith("text \"Flint\""));
	}

	[Fact]
	public void HoldingOnAnItemDragsItAndLettingGoDropsIt()
	{
		// Presses on the item, moves while held, dumps, then releases and waits 100 frames before
		// the second dump.
		GameRun run = play("mouse 808 252; frames 2; down 0; frames 15; mouse 700 400; frames 20; screen; up 0; frames 100; screen");
		List<string[]> s = screens(run);
		// As a prefix this accepts any y starting with 40, so the held plank must sit at x 700 and
		// about y 400.
		Assert.Contains(s[0], l => l.StartsWith("object \"plank_4\" at 700 40"));
		// The prefix "at 6" accepts any x beginning with 6; only the dropped y is checked as a
		// range.
		float[] dropped = at(s[1], "object \"plank_4\" at 6");
		Assert.InRange(dropped[1], 245, 275);
	}

	[Fact]
	public void AnItemRestingOnWhatThePlayerStandsOnStaysHeldAtEveryTry()
	{
		// Builds game objects here and sets the static Player.current, so it holds the shared
		// lock.
		lock (GameRun.InProcess)
		{
			// The player stands on the bottom item, the middle one rests on it and the top one on the middle one.
			Item[] stack = new[] { "bottom", "middle", "top" }.Select(name =>
			{
				UnityEngine.GameObject go = new UnityEngine.GameObject(name);
				go.AddComponent("BoxCollider");
				return go.AddComponent("Item") as Item;
			}).ToArray();
			for (int i = 1; i < stack.Length; i++)
			{
				// Links each neighbouring pair both ways: the upper item's "below" collision names
				// the lower collider and the lower item's "above" names the upper one.
				stack[i].collisions["below"] = new UnityEngine.Collision { collider = stack[i - 1].collider };
				stack[i - 1].collisions["above"] = new UnityEngine.Collision { collider = stack[i].collider };
			}
			Player.current = new UnityEngine.GameObject("player").AddComponent("Player") as Player;
			Player.current.standingOnGameObject = stack[0].gameObject;
			// Calls twice with the same argument, so a result that changes after the first call
			// fails on the second, named in the message.
			foreach (int attempt in new[] { 1, 2 })
				Assert.True(stack[2].indirectlyCollidesWithPlayer(true), "attempt " + attempt);
		}
	}

	[Fact]
	public void TheInventoryStoresSelectsCarriesAndDeselects()
	{
		// Two clicks store an item; Alpha1 selects slot 80; a drag from 783 252 stores an item at
		// 560; a click on 240 selects that slot; wheel -1 moves the selection to 80; Alpha1 then
		// clears it.
		GameRun run = play("click premade_hammer; click premade_hammer; frames 10; click musilibar; click musilibar; frames 10; screen; " + press("Alpha1") + "screen; "
			+ "mouse 783 252; frames 2; down 0; frames 15; mouse 560 828; frames 10; up 0; frames 10; screen; "
			+ "mouse 240 828; frames 2; down 0; frames 2; up 0; frames 5; screen; wheel -1; frames 3; screen; " + press("Alpha1") + "screen");
		List<string[]> s = screens(run);
		Assert.Contains("element \"frame(Clone)\" ui-frame-occupied at 80 828", s[0]);
		Assert.Contains("object \"premade_hammer\" at 80 828", s[0]);
		Assert.Contains("object \"musilibar\" at 240 828", s[0]);
		Assert.Contains("element \"frame(Clone)\" ui-frame-selected at 80 828", s[1]);
		Assert.Contains("object \"premade_hammer(Clone)\" at 80 828", s[1]);
		// The prefix ends in a quote, so it skips the "(Clone)" line in the slot and reads the
		// hammer object itself.
		float[] player = at(s[1], "object \"player\""), hammer = at(s[1], "object \"premade_hammer\"");
		// The hammer must stay within 20 of the player's x while its slot is selected.
		Assert.InRange(hammer[0] - player[0], -20, 20);
		Assert.Contains("element \"frame(Clone)\" ui-frame-occupied at 560 828", s[2]);
		Assert.Contains("object \"plank_4\" at 640 828", s[2]);
		Assert.Contains("element \"frame(Clone)\" ui-frame-selected at 240 828", s[3]);
		Assert.Contains("object \"premade_hammer\" at 80 828", s[3]);
		Assert.Contains("element \"frame(Clone)\" ui-frame-selected at 80 828", s[4]);
		Assert.Contains("element \"frame(Clone)\" ui-frame-occupied at 240 828", s[4]);
		Assert.DoesNotContain(s[5], l => l.Contains("ui-frame-selected"));
	}

	[Fact]
	public void ADoubleClickWithEverySlotFullLeavesTheItemInTheWorld()
	{
		// Three double clicks and four pairs of clicks store items until the first dump shows ten
		// occupied frames.
		string store = doubleClick(783, 252) + doubleClick(808, 252) + doubleClick(833, 252) + string.Concat(new[] { "flint", "premade_hammer", "musilibar", "bandages" }.Select(n => "click " + n + "; click " + n + "; frames 25; "));
		GameRun run = play(store + "screen; click cape; click cape; frames 10; screen");
		List<string[]> s = screens(run);
		Assert.Equal(10, s[0].Count(l => l.Contains("ui-frame-occupied")));
		// Equal cape positions before and after its double click mean it stayed in the world.
		Assert.Equal(at(s[0], "object \"cape\""), at(s[1], "object \"cape\""));
	}
}
