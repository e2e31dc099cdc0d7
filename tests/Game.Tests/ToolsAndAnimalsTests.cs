using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

// In islanda-050-005, reached from the intro (run as the editor runs): a pick and a rifle on the
// shelf, a crate beside the placed stick, a chicken, farming dirt with a seed over it, a tomato
// bush, a mint bush, ammunition and a steam vent on the floor further right; a spear head and
// driftwood, then a pool at the right end with a shark, a jellyfish, the fish and a worm on a rock.
// The random island has a bird, a crab, a beehive, a tree, an axe, a pick, a secret and rocks;
// Free Build an axe, a plank, a firecracker, a door and a bed.
public class ToolsAndAnimalsTests
{
	const string intoTheNextLevel = "frames 20; key D; key W; frames 300; release W; frames 60; release D; frames 120; ";

	static GameRun play(string commands) { return GameRun.Run(GameRun.Play("normal") + "; " + intoTheNextLevel + commands, args: "--editor"); }

	static List<string[]> screens(GameRun run) { return run.Output.Split("screen at frame").Skip(1).Select(s => s.Split('\n')).ToList(); }

	static float[] at(string[] screen, string name)
	{
		return screen.First(l => l.StartsWith("object \"" + name + "\"")).Split(' ').Reverse().Take(2).Reverse().Select(float.Parse).ToArray();
	}

	// The items of that name in a saved level file.
	static IEnumerable<JsonElement> saved(GameRun run, string level, string name)
	{
		return run.Json(level).GetProperty("items").EnumerateArray().Select(i => JsonDocument.Parse(i.GetString()).RootElement)
			.Where(i => i.GetProperty("name").GetString() == name);
	}

	[Fact]
	public void APickBreaksTheCrateAndHoldingTheRightButtonThrowsIt()
	{
		string swing = "mouse 921 96; frames 2; down 0; frames 2; up 0; frames 35; ";
		List<string[]> s = screens(play("mouse 755 198; frames 30; mouse 755 219; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 20; "
			+ "key Alpha1; frames 2; release Alpha1; frames 5; key D; frames 18; release D; frames 30; screen; " + swing + swing + swing + swing + swing + "frames 10; screen; "
			+ "mouse 1100 300; frames 2; down 1; frames 8; up 1; frames 20; screen"));
		Assert.Contains(s[0], l => l.StartsWith("object \"crate\""));
		Assert.DoesNotContain(s[1], l => l.StartsWith("object \"crate\""));
		Assert.Equal(4, s[1].Count(l => l.StartsWith("object \"cratepiece")));
		float[] player = at(s[2], "player"), pick = at(s[2], "premade_pick");
		Assert.True(pick[0] > player[0] + 50 && pick[1] > player[1] + 50, "the pick flies towards the pointer");
	}

	[Fact]
	public void ASeedOnFarmingDirtGrowsAPlantTheChickenRunsFromThePlayerAndTheFishSwim()
	{
		GameRun run = play("key D; frames 80; release D; frames 400; screen; frames 100; screen; " + GameRun.QuickSave);
		List<string[]> s = screens(run);
		Assert.Contains(s[0], l => l.StartsWith("object \"yarrow\""));
		Assert.DoesNotContain(s[0], l => l.StartsWith("object \"seed_yarrow\""));
		float[] chicken = at(s[0], "chicken"), running = at(s[0], "running");
		Assert.True(chicken[0] > at(s[0], "player")[0] + 200, "the chicken keeps away");
		Assert.InRange(running[1] - chicken[1], 10, 40);
		Assert.NotEqual(s[0].Where(l => l.StartsWith("object \"fish")), s[1].Where(l => l.StartsWith("object \"fish")));
		JsonElement plant = saved(run, "islanda/islanda-050-005.txt", "yarrow").Single();
		JsonElement grow = plant.GetProperty("properties").EnumerateArray().Single(p => p.GetProperty("__type").GetString() == "ItemPropertyGrow");
		Assert.True(grow.GetProperty("growProgress").GetInt32() > 100);
	}

	[Fact]
	public void CropsGrowTheirProduceUntilEverySlotHoldsOne()
	{
		// The map places the bushes bare; while the player walks in, the tomato bush fills its three slots and the mint bush its two.
		GameRun run = play(GameRun.QuickSave);
		foreach ((string crop, string produce, int slots) in new[] { ("tomatobush", "tomato", 3), ("mintbush", "mint", 2) })
			Assert.Equal(slots, saved(run, "islanda/islanda-050-005.txt", crop).Single().GetProperty("heirachy").GetProperty("children").EnumerateArray()
				.Count(c => c.GetProperty("name").GetString() == produce));
	}

	[Fact]
	public void BothMushroomsOfThePoisonedCropArePoisoned()
	{
		lock (GameRun.InProcess)
		{
			ItemProperties.init();
			foreach (string mushroom in new[] { "mushroom1", "mushroom2" })
				Assert.Single(ItemProperties.getProperties(mushroom).properties.OfType<ItemPropertyPoisoned>());
		}
	}

	[Fact]
	public void TheVentsSteamBurnsThePlayerBesideIt()
	{
		// The player hops the crate and lands beside the vent, in its rising steam.
		List<string[]> s = screens(play("screen; key D; frames 40; key W; frames 2; release W; frames 40; release D; frames 100; screen"));
		Assert.DoesNotContain(s[0], l => l.StartsWith("text \"Burned\""));
		Assert.Contains(s[1], l => l.StartsWith("text \"Burned\""));
		Assert.InRange(at(s[1], "player")[0] - at(s[1], "vent")[0], -20, 20);
	}

	[Fact]
	public void ARifleShotKillsTheChickenWhoseCarcassComesApartInTheCraftingScreen()
	{
		// The walk in stops short of the chicken, so that it wanders on rather than flees into the pool, and the shot waits
		// until it comes towards the crate; the rifle aims 7 degrees above the pointer, so the pointer is held low to the right.
		GameRun run = GameRun.Run(GameRun.Play("normal") + "; frames 20; key D; key W; frames 300; release W; release D; frames 120; "
			+ "mouse 801 199; frames 30; mouse 800 219; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 20; "
			+ "key Alpha1; frames 2; release Alpha1; frames 5; mouse 1560 40; frames 130; screen; down 0; frames 2; up 0; frames 5; screen; frames 60; "
			+ "mouse 905 104; frames 40; down 1; frames 2; up 1; frames 30; screen; mouse 782 427; frames 2; down 0; frames 15; mouse 650 400; frames 10; screen; "
			+ "mouse 689 419; frames 5; up 0; frames 20; " + GameRun.QuickSave, args: "--editor");
		List<string[]> s = screens(run);
		Assert.DoesNotContain(s[0], l => l.StartsWith("object \"bullet\""));
		Assert.True(at(s[1], "bullet")[0] > at(s[1], "player")[0] + 30, "the bullet flies towards the pointer");
		Assert.DoesNotContain(s[2], l => l.StartsWith("object \"chicken\""));
		Assert.Contains("object \"chicken_carcass\" at 852 427", s[2]);
		Assert.Contains("element \"animal_meat\" at 782 427", s[2]);
		Assert.Contains("object \"animal_meat\" at 650 400", s[3]);
		Assert.Contains(s[3], l => l.StartsWith("text \"Eat\""));
		Assert.True(run.PlayerProperty("islanda", "ItemPropertyHunger").GetProperty("hunger").GetSingle() < -15000);
	}

	[Fact]
	public void AnEmptyRifleOnlyClicksUntilAmmunitionReloadsIt()
	{
		// Not as the editor runs, where the rifle fires without ammunition. The ammunition lies on the floor.
		string fire = "key Alpha1; frames 2; release Alpha1; frames 5; mouse 1300 300; frames 20; down 0; frames 2; up 0; frames 5; screen; ";
		List<string[]> s = screens(GameRun.Run(GameRun.Play("normal") + "; " + intoTheNextLevel
			+ "mouse 801 199; frames 30; mouse 800 219; frames 2; down 0; frames 2; up 0; frames 3; down 0; frames 2; up 0; frames 20; " + fire
			+ "key Alpha1; frames 2; release Alpha1; frames 5; click ammo; click ammo; frames 20; click Crafting Screen Button; frames 30; "
			+ "mouse 80 828; frames 2; down 0; frames 15; mouse 700 450; frames 10; up 0; frames 10; mouse 240 828; frames 2; down 0; frames 15; mouse 750 450; frames 10; screen; "
			+ "mouse 700 400; frames 5; up 0; frames 10; mouse 700 450; frames 2; down 0; frames 15; mouse 80 828; frames 10; up 0; frames 10; key Escape; frames 2; release Escape; frames 20; " + fire));
		Assert.DoesNotContain(s[0], l => l.StartsWith("object \"bullet\""));
		Assert.Contains("text \"Reload\" at 700 400", s[1]);
		Assert.Contains(s[2], l => l.StartsWith("object \"bullet\""));
	}

	[Fact]
	public void OnTheRandomIslandABirdFliesAndACrabBitesThePlayerWhoComesClose()
	{
		List<string[]> s = screens(GameRun.Run(GameRun.Play("random") + "; frames 100; screen; key D; frames 200; release D; screen", args: "--editor"));
		Assert.NotEqual(at(s[0], "bird1"), at(s[1], "bird1"));
		Assert.True(at(s[1], "bird1")[1] > at(s[1], "crab")[1] + 20, "the bird stays in the air");
		Assert.Contains(s[0], l => l.StartsWith("object \"crab\""));
		Assert.DoesNotContain(s[0], l => l.StartsWith("text \"Open\\nWound\""));
		Assert.Contains(s[1], l => l.StartsWith("text \"Open\\nWound\""));
	}

	[Fact]
	public void AnAxeCutsAPlankApart()
	{
		// Free Build: the axe lies on the third shelf, a plank of three sticks on a block left of the start; the pointer is on its left stick.
		string swing = "mouse 157 116; frames 2; down 0; frames 2; up 0; frames 35; ";
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; frames 60; click premade_axe; click premade_axe; frames 20; key Alpha1; frames 2; release Alpha1; frames 10; key A; frames 6; release A; frames 20; "
			+ swing + swing + swing + swing + "frames 10; screen; " + GameRun.QuickSave, args: "--editor");
		Assert.Equal(2, screens(run)[0].Count(l => l.StartsWith("object \"plank_3\"")));
		IEnumerable<string> sticks = saved(run, "housing/housing-050-005.txt", "plank_3")
			.Select(i => string.Join(" ", i.GetProperty("heirachy").GetProperty("children").EnumerateArray().Select(c => c.GetProperty("name").GetString()).OrderBy(n => n)));
		Assert.Equal(new[] { "woodstick1", "woodstick2 woodstick3" }, sticks.OrderBy(n => n));
	}

	[Fact]
	public void ACutPieceCentredOnItsPartsLeavesThemWhereTheyWere()
	{
		lock (GameRun.InProcess)
		{
			// A piece at twice the size, with a part whose own part sits further out.
			static UnityEngine.GameObject part(string name, UnityEngine.GameObject parent)
			{
				UnityEngine.GameObject go = new UnityEngine.GameObject(name);
				go.AddComponent("Renderer");
				go.transform.parent = parent.transform;
				go.transform.localPosition = UnityEngine.Vector3.right;
				return go;
			}
			UnityEngine.GameObject piece = new UnityEngine.GameObject("piece");
			piece.AddComponent("Renderer");
			piece.transform.localScale = UnityEngine.Vector3.one * 2;
			UnityEngine.GameObject outer = part("outer", part("inner", piece));
			ItemHelper helper = new ItemHelper { item = piece.AddComponent("Item") as Item };

			helper.resetCenter();

			Assert.Equal(2f, piece.transform.position.x, 3);
			Assert.Equal(2f, outer.transform.parent.position.x, 3);
			Assert.Equal(4f, outer.transform.position.x, 3);
		}
	}

	[Fact]
	public void ABeehiveThrownBesideThePlayerLetsOutBeesThatSting()
	{
		// The random island's beehive is dragged into the first slot (a dragged hive is no longer held still), selected and thrown.
		List<string[]> s = screens(GameRun.Run(GameRun.Play("random") + "; frames 100; mouse 1144 532; frames 2; down 0; frames 15; mouse 80 828; frames 10; up 0; frames 10; "
			+ "key Alpha1; frames 2; release Alpha1; frames 10; screen; mouse 1215 522; frames 2; down 1; frames 8; up 1; frames 15; screen; frames 300; screen", args: "--editor"));
		Assert.DoesNotContain(s[0], l => l.StartsWith("text \"Stung\""));
		Assert.Contains("object \"beehive\" at 1218 538", s[1]);
		Assert.Contains(s[2], l => l.StartsWith("text \"Stung\""));
	}

	[Fact]
	public void ARockDraggedOnTheRandomIslandRevealsAWormWhereItLay()
	{
		// The rocks lie on the random island's ground starts; the one at x 20, right of the start, is dragged.
		GameRun run = GameRun.Run(GameRun.Play("random") + "; frames 100; screen; mouse 1298 526; frames 2; down 0; frames 15; mouse 1330 560; frames 30; up 0; frames 60; "
			+ GameRun.QuickSave, args: "--editor");
		Assert.DoesNotContain(screens(run)[0], l => l.StartsWith("object \"worm\""));
		JsonElement worm = saved(run, "random/random-050-005.txt", "worm").Single();
		Assert.InRange(worm.GetProperty("position").GetProperty("x").GetSingle(), 19.5f, 20.5f);
	}

	[Fact]
	public void BreakingTheRockOverASecretRevealsIt()
	{
		// The random island's secret area lies under a secret_cover rock at its right end; the pick lies on the way.
		string swing = "mouse 1518 529; frames 2; down 0; frames 2; up 0; frames 35; ";
		List<string[]> s = screens(GameRun.Run(GameRun.Play("random") + "; frames 100; click premade_pick; click premade_pick; frames 20; key Alpha1; frames 2; release Alpha1; frames 10; "
			+ "key D; frames 120; release D; frames 20; screen; " + swing + swing + swing + swing + "frames 30; screen", args: "--editor"));
		Assert.Contains(s[0], l => l.StartsWith("object \"secret\""));
		Assert.Contains("object \"secret_cover\" at 1518 529", s[0]);
		Assert.DoesNotContain(s[1], l => l.StartsWith("object \"secret"));
	}

	[Fact]
	public void AnAxeFellsATree()
	{
		// The random island: a tree and an axe left of the start. The cut trunk keeps its lowest section and its joint.
		string swing = "mouse 1213 530; frames 2; down 0; frames 2; up 0; frames 35; ";
		GameRun run = GameRun.Run(GameRun.Play("random") + "; frames 100; click premade_axe; click premade_axe; frames 20; key Alpha1; frames 2; release Alpha1; frames 10; key A; frames 15; release A; frames 20; "
			+ swing + swing + swing + swing + GameRun.QuickSave, args: "--editor");
		List<JsonElement> trees = saved(run, "random/random-050-005.txt", "tree").ToList();
		Assert.Equal(2, trees.Count);
		JsonElement stump = trees.Single(t => t.GetProperty("properties").EnumerateArray().Any(p => p.GetProperty("__type").GetString() == "ItemPropertyJoint"));
		Assert.Equal("trunk1", stump.GetProperty("heirachy").GetProperty("children").EnumerateArray().Single().GetProperty("name").GetString());
	}

	[Fact]
	public void AFirecrackerLitWithFlintExplodesWhenItsFuseHasBurnt()
	{
		// Free Build: the wind blows the firecracker off the low ceiling beside the start onto the floor.
		List<string[]> s = screens(GameRun.Run(GameRun.Play("housing") + "; frames 260; click flint; click flint; frames 20; mouse 315 95; frames 2; down 1; frames 2; up 1; frames 20; "
			+ "mouse 80 828; frames 2; down 0; frames 15; mouse 800 450; frames 10; screen; mouse 855 377; frames 5; up 0; frames 10; key Escape; frames 2; release Escape; frames 400; screen; frames 150; screen", args: "--editor"));
		Assert.Contains("text \"Light Fuse\" at 855 377", s[0]);
		Assert.Contains(s[1], l => l.StartsWith("object \"firecracker\""));
		Assert.DoesNotContain(s[2], l => l.StartsWith("object \"firecracker\""));
		Assert.True(at(s[2], "flint")[0] < at(s[1], "flint")[0] - 20, "the blast throws the flint away");
	}

	[Fact]
	public void ASpearThrownAtAFishLuredByAWormCarriesIt()
	{
		// islanda-050-005: the spear head and the driftwood are stored and made into a spear in the crafting
		// screen; at the edge of the pool at the right end, the fish that the worm on a rock has drawn up to
		// the surface are in reach, and the spear thrown at one spears it.
		string make = "click spearhead; click spearhead; frames 20; click driftwood3; click driftwood3; frames 20; click Crafting Screen Button; frames 30; "
			+ "mouse 240 828; frames 2; down 0; frames 15; mouse 700 450; frames 10; up 0; frames 10; mouse 80 828; frames 2; down 0; frames 15; "
			+ "mouse 650 450; frames 10; mouse 681 405; frames 5; up 0; frames 10; key Escape; frames 2; release Escape; frames 20; click driftwood3; click driftwood3; frames 20; ";
		string toThePool = "key D; key W; frames 100; release W; frames 150; release D; frames 30; ";
		string spear = "key Alpha1; frames 2; release Alpha1; frames 5; mouse 1489 21; frames 5; down 1; frames 8; up 1; frames 30; ";
		GameRun run = play(make + toThePool + spear + GameRun.QuickSave);
		JsonElement fish = saved(run, "islanda/islanda-050-005.txt", "driftwood3").Single().GetProperty("heirachy").GetProperty("children").EnumerateArray()
			.Single(c => c.GetProperty("name").GetString().StartsWith("fish"));
		Assert.True(fish.GetProperty("definition").GetProperty("properties").EnumerateArray()
			.Single(p => p.GetProperty("__type").GetString() == "ItemPropertyAnimalFish").GetProperty("dead").GetBoolean());
	}

	[Fact]
	public void TheSharkInThePoolBitesThePlayerUnderWater()
	{
		// A saved game is continued with the player in islanda-050-005's pool, above the shark on its bottom.
		GameRun first = GameRun.Run(GameRun.Play("normal") + "; " + GameRun.QuickSave, args: "--editor");
		first.Edit("islanda/player.txt", player =>
		{
			player["currentLevel"] = "islanda-050-005";
			player["currentPosition"] = JsonNode.Parse("{\"x\": 68, \"y\": 57, \"z\": 10}");
		});
		List<string[]> s = screens(GameRun.Run(GameRun.Play("normal") + "; screen; frames 50; screen", first.Home, "--editor"));
		Assert.NotEqual(at(s[0], "shark"), at(s[1], "shark"));
		Assert.DoesNotContain(s[0], l => l.Contains("Wound"));
		Assert.Contains(s[1], l => l.StartsWith("text \"Festering\\nWound\""));
	}

	// Free Build: a door on the floor and a bed on a shelf far to the right are fixed in the construction screen.
	const string buildTheDoorAndTheBed = "; frames 60; key Space; frames 2; release Space; frames 30; mouse 1237 125; frames 2; down 0; frames 15; up 0; frames 10; "
		+ "mouse 1319 260; frames 2; down 0; frames 15; up 0; frames 10; down 1; frames 2; up 1; frames 30; ";

	static JsonElement savedDoor(GameRun run)
	{
		return saved(run, "housing/housing-050-005.txt", "woodendoor").Single();
	}

	[Fact]
	public void AClickOpensABuiltDoorThatThePlayerIsFarFrom()
	{
		GameRun run = GameRun.Run(GameRun.Play("housing") + buildTheDoorAndTheBed + "mouse 1232 125; frames 2; down 0; frames 2; up 0; frames 30; " + GameRun.QuickSave, args: "--editor");
		JsonElement door = savedDoor(run);
		Assert.True(door.GetProperty("kinematic").GetBoolean());
		Assert.True(door.GetProperty("position").GetProperty("x").GetSingle() - run.Json("housing/player.txt").GetProperty("currentPosition").GetProperty("x").GetSingle() > 5);
		Assert.Equal(1, door.GetProperty("properties").EnumerateArray().Single(p => p.GetProperty("__type").GetString() == "ItemPropertyDoor").GetProperty("openProgress").GetSingle());
	}

	[Fact]
	public void ADoorBuiltNearThePlayerOpensByItself()
	{
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; frames 60; key Space; frames 2; release Space; frames 30; mouse 1237 125; frames 2; down 0; frames 15; mouse 290 116; frames 20; up 0; frames 10; "
			+ "down 1; frames 2; up 1; frames 40; " + GameRun.QuickSave, args: "--editor");
		JsonElement door = savedDoor(run);
		Assert.True(door.GetProperty("kinematic").GetBoolean());
		Assert.Equal(1, door.GetProperty("properties").EnumerateArray().Single(p => p.GetProperty("__type").GetString() == "ItemPropertyDoor").GetProperty("openProgress").GetSingle());
	}

	[Fact]
	public void HoldingTheButtonOnABuiltBedSleepsTheDayAway()
	{
		List<string[]> s = screens(GameRun.Run(GameRun.Play("housing") + buildTheDoorAndTheBed + "screen; mouse 1322 257; frames 2; down 0; frames 600; up 0; frames 5; screen", args: "--editor"));
		Assert.StartsWith("ambient 0.6", s[0][2]);
		Assert.StartsWith("ambient 0.1", s[1][2]);
	}
}
