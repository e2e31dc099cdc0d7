/*
 * Checks walking, jumping, crawling, camera following and swimming by reading the player's screen
 * position and the view's x from each dump, plus one in-process check of attached particle
 * effects. Screen y grows upward in these dumps: the jump test expects a larger y after W. Each
 * run starts from a fresh home, and the crawl test also reads the position saved by a quick-save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

public class MovementTests
{
	// The player's place on the screen at each "screen" command.
	static List<float[]> playerOnScreen(GameRun run)
	{
		// Splitting "object \"player\" at x y" on spaces gives five words, and Skip(3) leaves x
		// and y.
		return run.Output.Split('\n').Where(l => l.StartsWith("object \"player\" at "))
			.Select(l => l.Split(' ').Skip(3).Select(float.Parse).ToArray()).ToList();
	}

	static List<float> viewX(GameRun run)
	{
		// The second word of each "view" line is the view's x.
		return run.Output.Split('\n').Where(l => l.StartsWith("view ")).Select(l => float.Parse(l.Split(' ')[1])).ToList();
	}

	[Fact]
	public void WalkingStopsAtAWallAndAJumpLands()
	{
		// Dumps come before the jump, mid-jump, after landing, after 100 frames of D, and after 30
		// more with D still held.
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; frames 60; screen; key W; frames 3; release W; frames 20; screen; frames 200; screen; key D; frames 100; screen; frames 30; screen", args: "--editor");
		List<float[]> at = playerOnScreen(run);
		Assert.True(at[1][1] > at[0][1] + 40, "the jump rises");
		Assert.InRange(at[2][1], at[0][1] - 15, at[0][1] + 15);
		Assert.True(at[3][0] > at[2][0] + 50, "D walks right");
		// With D still held, an unchanged x means the wall stopped the walk.
		Assert.Equal(at[3][0], at[4][0]);
	}

	[Fact]
	public void CrawlingPassesTheLowCeilingTheCameraFollowsAndAFilledCellSendsBackToTheStart()
	{
		GameRun run = GameRun.Run(GameRun.Play("housing") + "; frames 60; key D; frames 130; screen; key S; frames 150; release S; screen; frames 400; screen; frames 130; release D; frames 60; screen; " + GameRun.QuickSave, args: "--editor");
		List<float[]> at = playerOnScreen(run);
		List<float> view = viewX(run);
		Assert.True(at[1][0] > at[0][0] + 50, "crawling goes under the ceiling");
		Assert.True(view[2] > view[1] + 5, "the camera follows to the right");
		// The view must come back to its starting x once the player is sent back to the start.
		Assert.Equal(view[0], view[3]);
		JsonElement position = run.Json("housing/player.txt").GetProperty("currentPosition");
		// The saved x must be 22 to 25, around the Free Build start tile at x 22.
		Assert.InRange(position.GetProperty("x").GetSingle(), 22, 25);
	}

	[Fact]
	public void AnEffectWithAPartIsMadeOnceWhenFirstAttached()
	{
		lock (GameRun.InProcess)
		{
			// The bubbles' way: an effect kept attached to the player, here with one suffixed part.
			new UnityEngine.GameObject("TestBubbles");
			new UnityEngine.GameObject("TestBubbles1");
			UnityEngine.GameObject swimmer = new UnityEngine.GameObject("swimmer");
			// Attached twice on purpose: the second call must not add another copy.
			Particles.setParticlesAttached("TestBubbles", swimmer, true);
			Particles.setParticlesAttached("TestBubbles", swimmer, true);
			// Exactly one TestBubbles and one TestBubbles1 must hang under the swimmer, so the
			// suffixed object is taken as a part.
			Assert.Single(Particles.allParticles, p => p.name == "TestBubbles" && p.parent == swimmer);
			Assert.Single(Particles.allParticles, p => p.name == "TestBubbles1" && p.parent == swimmer);
		}
	}

	[Fact]
	public void WAndSSwimUpAndDownInDeepWater()
	{
		GameRun run = GameRun.Run(GameRun.Play("normal") + "; frames 150; screen; key S; frames 60; release S; screen; key W; frames 40; release W; screen");
		List<float[]> at = playerOnScreen(run);
		// Each move must change y by more than 15, down for S and up for W.
		Assert.True(at[1][1] < at[0][1] - 15, "S swims down");
		Assert.True(at[2][1] > at[1][1] + 15, "W swims up");
	}
}
