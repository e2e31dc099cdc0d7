/*
 * Drives the game in editor mode through scripted commands and checks Free Build's building
 * screen, its layer widget, the fixing of a plank let go against another, and a spear head
 * attached to driftwood. Each test builds one command string, runs it with GameRun, and reads two
 * things back: the "screen" dumps, cut out of the output by screens, and the level file that saved
 * reads. The second half of the plank test runs the game again on the first run's home folder, so
 * the saved level and player carry over.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

// Free Build, run as the editor runs: the shelf of items, and driftwood with a spear head.
public class ConstructionTests
{
	/// <summary>
	/// Holds Space for two frames and then waits 60 frames, so the screen it opens has settled
	/// before the next command.
	/// </summary>
	const string space = "key Space; frames 2; release Space; frames 60; ";

	/// <summary>
	/// Starts the housing mode and waits 60 frames before the commands. Passing home lets a later
	/// run reuse an earlier run's saves.
	/// </summary>
	static GameRun play(string commands, string home = null) { return GameRun.Run(GameRun.Play("housing") + "; frames 60; " + commands, home, "--editor"); }

	/// <summary>
	/// Skip(1) drops the text before the first dump, so index 0 is the first "screen" command.
	/// </summary>
	static List<string[]> screens(GameRun run) { return run.Output.Split("screen at frame").Skip(1).Select(s => s.Split('\n')).ToList(); }

	static float widgetY(string[] screen)
	{
		// First throws if no line names the widget, and the line's last word must be its y.
		string[] words = screen.First(l => l.Contains("layerselectwidget")).Split(' ');
		return float.Parse(words[words.Length - 1]);
	}

	static IEnumerable<JsonElement> saved(GameRun run)
	{
		// Each entry of items is a JSON string holding a JSON object, so it is parsed a second
		// time.
		return run.Json("housing/housing-050-005.txt").GetProperty("items").EnumerateArray().Select(i => JsonDocument.Parse(i.GetString()).RootElement);
	}

	[Fact]
	public void SpaceOpensTheScreenAndTheWheelAndPagesChangeTheLayer()
	{
		string down = "key PageDown; frames 2; release PageDown; frames 2; ";
		// s[0] comes after Space, s[1] after one wheel step, s[2] after four PageDowns, and s[3]
		// after a fifth PageDown.
		List<string[]> s = screens(play(space + "screen; wheel 1; frames 5; screen; " + down + down + down + down + "screen; " + down + "screen"));
		Assert.Contains(s[0], l => l.StartsWith("element \"Display Checkbox\" checkbox"));
		Assert.Contains(s[0], l => l.StartsWith("text \"Snap\""));
		Assert.Equal(5, s[0].Count(l => l.StartsWith("element \"Visible\"")));
		Assert.True(widgetY(s[1]) > widgetY(s[0]), "the wheel goes up a layer");
		Assert.True(widgetY(s[2]) < widgetY(s[0]), "page down goes down to the lowest layer");
		// The fifth PageDown leaves the widget where it was, so four presses already reach the
		// lowest layer.
		Assert.Equal(widgetY(s[2]), widgetY(s[3]));
	}

	[Fact]
	public void AnItemLetGoTouchingAnotherIsFixedAndLeavingSavesWhatWasBuilt()
	{
		// The plank at 808 252 is lifted 18 pixels and let go over its neighbour; the plank at 833
		// 252 is carried to 500 150, away from the shelf.
		string drag = "mouse 808 252; frames 2; down 0; frames 15; mouse 808 234; frames 20; up 0; frames 10; "
			+ "mouse 833 252; frames 2; down 0; frames 15; mouse 500 150; frames 20; up 0; frames 30; ";
		GameRun run = play("click musilibar; click musilibar; frames 20; " + space + drag + "mouse 600 600; frames 2; down 1; frames 2; up 1; frames 20; screen");
		Assert.Contains(screens(run)[0], l => l.StartsWith("object \"player\" at 2"));
		JsonElement[] planks = saved(run).Where(i => i.GetProperty("name").GetString() == "plank_4").ToArray();
		// Only the plank that was let go over its neighbour is saved near x 67.75.
		JsonElement built = planks.Single(p => System.Math.Abs(p.GetProperty("position").GetProperty("x").GetSingle() - 67.75f) < 0.3f);
		Assert.True(built.GetProperty("kinematic").GetBoolean());
		// The plank carried away lies below x 50 and stays loose.
		Assert.False(planks.Single(p => p.GetProperty("position").GetProperty("x").GetSingle() < 50).GetProperty("kinematic").GetBoolean());

		// Started again, Play continues the Free Build: the fixed plank still stands over the shelf,
		// and the stored musilibar, eaten, feeds the player of the saved game.
		Assert.True(run.PlayerProperty("housing", "ItemPropertyHunger").GetProperty("hunger").GetSingle() > 0);
		// The drag from the first slot at 80 828 to 692 418 is the one that CraftingTests shows as
		// "Eat".
		GameRun again = GameRun.Run(GameRun.Play("housing") + "; frames 30; screen; click Crafting Screen Button; frames 30; mouse 80 828; frames 2; down 0; frames 15; "
			+ "mouse 692 418; frames 10; up 0; frames 10; key Escape; frames 2; release Escape; frames 20; " + GameRun.QuickSave, run.Home, "--editor");
		Assert.Contains("object \"plank_4(Clone)\" at 805 231", screens(again)[0]);
		// Hunger was above 0 after the first run, so a value below -15000 shows that the musilibar
		// was eaten.
		Assert.True(again.PlayerProperty("housing", "ItemPropertyHunger").GetProperty("hunger").GetSingle() < -15000);
	}

	[Fact]
	public void ASpearHeadSnapsToDriftwoodAndAttaches()
	{
		GameRun run = play("click spearhead; click spearhead; frames 20; "
			+ "mouse 1096 251; frames 2; down 1; frames 2; up 1; frames 20; mouse 80 828; frames 2; down 0; frames 15; mouse 700 450; frames 10; "
			+ "mouse 880 420; frames 5; screen; mouse 400 700; frames 10; screen; mouse 880 420; frames 5; mouse 873 382; frames 5; up 0; frames 10; key Escape; frames 2; release Escape; frames 10; " + GameRun.QuickSave);
		string[] s = screens(run)[0];
		// Two "attach" labels appear while the spear head is held near the driftwood.
		Assert.Equal(2, s.Count(l => l.StartsWith("text \"attach\"")));
		// The cursor is at 880 420, yet the spear head is drawn at 873 432, so it has snapped to
		// the driftwood.
		Assert.Contains("object \"spearhead\" at 873 432", s);
		Assert.Contains("object \"spearhead\" at 400 700", screens(run)[1]);
		JsonElement driftwood = saved(run).Single(i => i.GetProperty("name").GetString().StartsWith("driftwood"));
		// The key "heirachy" is spelled as the save file spells it.
		Assert.Contains(driftwood.GetProperty("heirachy").GetProperty("children").EnumerateArray(), c => c.GetProperty("name").GetString() == "spearhead");
	}
}
