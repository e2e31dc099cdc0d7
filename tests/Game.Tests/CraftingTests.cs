using System.Collections.Generic;
using System.Linq;
using Xunit;

// Free Build's shelf (flint, three plank_4, premade_hammer, musilibar, bandages, cape, and a
// bucket under a waterfall), run as the editor runs so that nothing else is strewn about.
public class CraftingTests
{
	static GameRun play(string commands) { return GameRun.Run(GameRun.Play("housing") + "; frames 60; " + commands, args: "--editor"); }

	static string store(int x, int y) { return "mouse " + x + " " + y + "; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 25; "; }

	const string open = "click Crafting Screen Button; frames 30; ";

	// Holds the left button on (x, y), drags to (tx, ty), shows the screen, and lets go on (ux, uy).
	static string drag(int x, int y, int tx, int ty, int ux, int uy)
	{
		return "mouse " + x + " " + y + "; frames 2; down 0; frames 15; mouse " + tx + " " + ty + "; frames 10; screen; mouse " + ux + " " + uy + "; frames 5; up 0; frames 10; ";
	}

	static List<string[]> screens(GameRun run) { return run.Output.Split("screen at frame").Skip(1).Select(s => s.Split('\n')).ToList(); }

	[Fact]
	public void ARightClickOpensTheScreenAndEscapeClosesIt()
	{
		List<string[]> s = screens(play("mouse 884 252; frames 2; down 1; frames 2; up 1; frames 20; screen; key Escape; frames 2; release Escape; frames 20; screen"));
		Assert.Contains(s[0], l => l.StartsWith("text \"Door\""));
		Assert.Contains(s[0], l => l.StartsWith("object \"musilibar\" at 855 4"));
		Assert.DoesNotContain(s[1], l => l.StartsWith("text \"Door\""));
		Assert.Contains(s[1], l => l.StartsWith("object \"musilibar\" at 88"));
	}

	[Fact]
	public void ThreePlanksAndAHammerMakeADoorButOnePlankMakesNothing()
	{
		GameRun run = play(store(783, 252) + store(808, 252) + store(833, 252) + "click premade_hammer; click premade_hammer; frames 20; " + open
			+ drag(160, 828, 600, 500, 600, 500) + drag(1040, 828, 650, 450, 700, 300)
			+ drag(480, 828, 800, 500, 800, 500) + drag(800, 828, 1000, 500, 1000, 500)
			+ drag(700, 300, 650, 450, 600, 450) + "screen");
		List<string[]> s = screens(run);
		Assert.DoesNotContain(s[1], l => l.StartsWith("text \"Craft\""));
		Assert.Contains("text \"Craft\" at 600 450", s[4]);
		Assert.DoesNotContain(s[5], l => l.StartsWith("object \"plank_4\""));
		Assert.Contains(s[5], l => l.StartsWith("object \"woodendoor\""));
	}

	[Fact]
	public void ASawCutsATreeIntoPlanksButNotABranch()
	{
		lock (GameRun.InProcess)
		{
			// An ingredient is matched within the held items' names, but not where a letter follows it.
			static Item held(string name) { Item i = new UnityEngine.GameObject(name).AddComponent("Item") as Item; i.definition.name = name; return i; }
			Assert.Equal("Planks", Recipe.detectRecipes(new List<Item> { held("tree") }, "saw").name);
			Assert.Null(Recipe.detectRecipes(new List<Item> { held("treebranch") }, "saw"));
		}
	}

	[Fact]
	public void TheBinTakesAnItemOffTheScreen()
	{
		// A plank, which no label near the bin takes, leaves the screen for the world above the player.
		List<string[]> s = screens(play(store(783, 252) + open + drag(80, 828, 740, 385, 740, 385) + "screen"));
		Assert.Contains("object \"plank_4\" at 740 385", s[0]);
		Assert.DoesNotContain(s[1], l => l.StartsWith("object \"plank_4\" at 7"));
		Assert.Contains(s[1], l => l.StartsWith("object \"plank_4\" at 2"));
		Assert.Contains("element \"frame(Clone)\" ui-frame at 80 828", s[1]);
	}

	[Fact]
	public void FoodFreshWaterAndACapeGoToThePlayer()
	{
		// The bucket is taken by its right side, clear of the drops that fall past its left.
		GameRun run = play("click musilibar; click musilibar; frames 20; " + store(1065, 250) + "click cape; click cape; frames 20; " + open
			+ drag(80, 828, 650, 400, 692, 418) + drag(240, 828, 650, 400, 692, 418) + drag(400, 828, 650, 400, 692, 375) + "screen; " + GameRun.QuickSave);
		List<string[]> s = screens(run);
		Assert.Contains("text \"Eat\" at 692 418", s[0]);
		Assert.Contains("text \"Drink\" at 692 418", s[1]);
		Assert.Contains("text \"Put clothes on\" at 692 375", s[2]);
		Assert.DoesNotContain(s[3], l => l.StartsWith("object \"musilibar\"") || l.StartsWith("object \"cape\""));
		Assert.True(run.PlayerProperty("housing", "ItemPropertyHunger").GetProperty("hunger").GetSingle() < -19000);
		Assert.True(run.PlayerProperty("housing", "ItemPropertyThirst").GetProperty("thirst").GetSingle() < -19000);
		Assert.Equal("Cape", run.PlayerProperty("housing", "ItemPropertyPlayer").GetProperty("clothes").GetString());
	}

	[Fact]
	public void SeaWaterMakesThePlayerSick()
	{
		// The intro's bucket lies in the sea, full of sea water.
		GameRun run = GameRun.Run(GameRun.Play("normal") + "; frames 100; click bucket; click bucket; frames 20; " + open
			+ drag(80, 828, 650, 400, 692, 418) + "key Escape; frames 2; release Escape; frames 20; screen", args: "--editor");
		List<string[]> s = screens(run);
		Assert.Contains(s[0], l => l.StartsWith("text \"Drink\""));
		Assert.Contains(s[1], l => l.StartsWith("text \"Food/Water\\nPoisoning\""));
	}

	[Fact]
	public void ABandageTakesAwayTheDamage()
	{
		// In the intro's sea the player runs out of breath and is drowning; the bandages come from
		// the shelf over the sea. No more damage comes while the crafting screen is open.
		GameRun run = GameRun.Run(GameRun.Play("normal") + "; frames 100; click bandages; click bandages; frames 3500; screen; " + open
			+ drag(80, 828, 650, 400, 688, 375) + "frames 10; screen", args: "--editor");
		List<string[]> s = screens(run);
		Assert.Contains(s[0], l => l.StartsWith("text \"Drowning\""));
		Assert.Contains("text \"Bandage\" at 688 375", s[1]);
		Assert.DoesNotContain(s[2], l => l.StartsWith("text \"Drowning\""));
		Assert.DoesNotContain(s[2], l => l.StartsWith("object \"bandages\""));
	}
}
