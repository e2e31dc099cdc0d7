/*
 * Checks the main menu: the update check against a local server process reached through
 * http_proxy, the sound slider and its saved config, the mode picker, and the reset button with
 * its log entries. GameRun removes inherited proxy variables, so only the env passed here points
 * the game at a server; with a port nothing listens on, the check gets no answer. The slider and
 * reset tests start a second run on the first run's home so it sees what the first saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class MainMenuTests
{
	static int freePort()
	{
		// Binding port 0 lets the system choose a free loopback port; the listener is stopped at
		// once so the server can bind it.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Runs the menu with the update server stand-in answering version and name.
	static GameRun withServer(string version, string name)
	{
		int port = freePort();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "UpdateServer.dll") + "\" " + port + " " + version + " \"" + name + "\"")
		{
			RedirectStandardOutput = true,
			UseShellExecute = false
		};
		using (Process server = Process.Start(info))
		{
			try
			{
				// Waits for the server's first line, which must begin with "listening", before
				// starting the game so the check does not reach a server that is not up yet.
				Assert.StartsWith("listening", server.StandardOutput.ReadLine());
				return GameRun.Run("frames 100; screen", env: new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + port } });
			}
			finally
			{
				// Killed in finally whether the run returned or threw, so the server ends with the
				// test.
				server.Kill();
			}
		}
	}

	[Fact]
	public void UpdateCheckShowsANewerVersion()
	{
		Assert.Contains("text \"New version available! 2.5 beta\"", withServer("2.5", "2.5 beta").Output);
	}

	[Fact]
	public void UpdateCheckAtTheSameOrAnOlderVersionSaysSo()
	{
		Assert.Contains("text \"No new updates.\"", withServer("2.0", "2.0").Output);
	}

	[Fact]
	public void UpdateCheckWithNoServerKeepsChecking()
	{
		GameRun run = GameRun.Run("frames 100; screen", env: new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + freePort() } });
		Assert.Contains(run.LastScreen, l => l.StartsWith("text \"Checking for Updates"));
		Assert.DoesNotContain("Exception", run.Errors);
	}

	static float handleX(GameRun run, int which)
	{
		// ElementAt picks the which-th slider handle on the last dump, in printed order.
		string line = run.LastScreen.Where(l => l.StartsWith("element \"Slider Handle\"")).ElementAt(which);
		string[] words = line.Split(' ');
		// Lines end in x then y, so the second-to-last word is the handle's x.
		return float.Parse(words[words.Length - 2]);
	}

	[Fact]
	public void DraggingTheSoundSliderSetsAndKeepsTheVolume()
	{
		// Presses at 1520 30, drags to 1445 30 and releases; the saved config must then hold sound
		// 0 while music stays 1.
		GameRun run = GameRun.Run("frames 200; mouse 1520 30; down 0; frames 3; mouse 1445 30; frames 5; up 0; frames 5; screen");
		string config = File.ReadAllText(Path.Combine(run.SaveFolder, "config.txt"));
		// The [,}] tail makes 0 match only as the whole value, not as the start of 0.5.
		Assert.Matches("\"soundVolume\":0[,}]", config);
		Assert.Matches("\"musicVolume\":1[,}]", config);

		// A new run on the same home loads config.txt, so the handles must be drawn at the saved
		// places.
		GameRun again = GameRun.Run("frames 200; screen", run.Home);
		Assert.InRange(handleX(again, 0), 1440, 1450);
		Assert.InRange(handleX(again, 1), 1420, 1430);
	}

	[Fact]
	public void StartShowsTheModesAndBackReturns()
	{
		GameRun run = GameRun.Run("frames 200; click start; frames 120; screen; click back; frames 120; screen");
		// Everything before the last header, which is the picker's dump plus the earlier output.
		string picker = run.Output.Substring(0, run.Output.LastIndexOf("screen at frame"));
		foreach (string shown in new[] { "text \"Base\\nGame\"", "text \"Free\\nBuild\"", "element \"normal\"", "element \"normal_reset\"", "element \"housing\"", "element \"housing_reset\"", "element \"back\"" })
			Assert.Contains(shown, picker);
		// random is only offered with --editor, as the next test checks.
		Assert.DoesNotContain("element \"random\"", picker);
		Assert.Contains(run.LastScreen, l => l.StartsWith("element \"start\""));
		Assert.DoesNotContain(run.LastScreen, l => l.StartsWith("element \"normal\""));
	}

	[Fact]
	public void TheEditorAlsoOffersRandom()
	{
		GameRun run = GameRun.Run("frames 200; click start; frames 120; screen", args: "--editor");
		Assert.Contains(run.LastScreen, l => l.StartsWith("element \"random\""));
	}

	[Fact]
	public void ResetEmptiesTheModesSavesAndIsLogged()
	{
		// A two-frame run only creates the save folder; a fake save is then planted in islanda for
		// normal_reset to empty.
		GameRun first = GameRun.Run("frames 2");
		string mode = Path.Combine(first.SaveFolder, "islanda");
		Directory.CreateDirectory(mode);
		File.WriteAllText(Path.Combine(mode, "player.txt"), "{}");
		GameRun.Run("frames 200; click start; frames 100; click normal_reset; frames 5", first.Home);
		Assert.Empty(Directory.GetFiles(mode));
		// The reset must leave config.txt next to the emptied mode folder.
		Assert.True(File.Exists(Path.Combine(first.SaveFolder, "config.txt")));
		string log = File.ReadAllText(Path.Combine(first.SaveFolder, "log.txt"));
		Assert.Contains("{\"gameEvent\":\"start\",\"key\":\"", log);
		Assert.Contains("{\"gameEvent\":\"reset\",\"mapSet\":\"islanda\",\"key\":\"", log);
		Assert.Contains("\"version\":\"2.02\"}", log);
	}
}
