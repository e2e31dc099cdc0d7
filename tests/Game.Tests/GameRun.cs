using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the built start as a child process on typed commands, with HOME in a fresh folder and the
// random sequence of a fixed seed.
public class GameRun
{
	// Tests that run the game's code in the test process share the engine stand-in's and the
	// game's static state, so they take turns: lock (GameRun.InProcess) { ... }.
	public static readonly object InProcess = new object();

	public string Home;
	public string Output;
	public string Errors;

	public static string Root
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "Assets"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	public static string NewHome()
	{
		string home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		return home;
	}

	public static GameRun Run(string commands, string home = null, string args = "", Dictionary<string, string> env = null)
	{
		GameRun run = new GameRun { Home = home ?? NewHome() };
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\" --seed 20140401 " + args)
		{
			WorkingDirectory = Root,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false
		};
		info.Environment["HOME"] = run.Home;
		info.Environment.Remove("http_proxy");
		info.Environment.Remove("HTTP_PROXY");
		if (env != null) foreach (KeyValuePair<string, string> e in env) info.Environment[e.Key] = e.Value;
		using (Process p = Process.Start(info))
		{
			var output = p.StandardOutput.ReadToEndAsync();
			var errors = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			p.StandardInput.Close();
			if (!p.WaitForExit(240000)) { p.Kill(); throw new TimeoutException(commands); }
			run.Output = output.Result;
			run.Errors = errors.Result;
		}
		return run;
	}

	// Typed commands: the developer key that quick-saves, and the menu's way into a mode.
	public const string QuickSave = "key F1; frames 1; release F1; frames 1";

	public static string Play(string mode) { return "frames 200; click start; frames 100; click " + mode + "; frames 101"; }

	// A file of the save folder, parsed.
	public System.Text.Json.JsonElement Json(string path)
	{
		return System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(SaveFolder, path))).RootElement;
	}

	// One of the player's saved properties, by its type name, from the mode's player.txt.
	public System.Text.Json.JsonElement PlayerProperty(string mode, string type)
	{
		return Json(mode + "/player.txt").GetProperty("playerProperties").EnumerateArray().First(p => p.GetProperty("__type").GetString() == type);
	}

	// Changes a file of the save folder, parsed, and writes it back.
	public void Edit(string path, Action<System.Text.Json.Nodes.JsonNode> change)
	{
		string file = Path.Combine(SaveFolder, path);
		System.Text.Json.Nodes.JsonNode node = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file));
		change(node);
		File.WriteAllText(file, node.ToJsonString());
	}

	// The folder the game saves in, under the home's documents.
	public string SaveFolder { get { return Directory.GetDirectories(Path.Combine(Home, "Documents")).Single(); } }

	// The lines printed by the last "screen" command.
	public string[] LastScreen
	{
		get
		{
			string[] lines = Output.Split('\n');
			int start = Array.FindLastIndex(lines, l => l.StartsWith("screen at frame"));
			return lines.Skip(start).TakeWhile(l => !l.StartsWith("fade")).ToArray();
		}
	}
}
