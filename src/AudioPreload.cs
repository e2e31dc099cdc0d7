/*
 * When usingAudioPreload is on, starts a WWW file load for every non-.meta file in the audio
 * resources folder and keys it by its path. getAudioClip returns null until a load finishes, then
 * builds and keeps the clip. AudioChannel.getClip also uses these keys to find where the numbered
 * variants end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AudioPreload
{
	public static Dictionary<string, AudioPreload> preloads = new Dictionary<string, AudioPreload>();

	public static bool initialized = false;

	public static bool usingAudioPreload = false;

	public WWW www;

	public AudioClip ac;

	public static void init()
	{
		if (!AudioPreload.usingAudioPreload)
		{
			return;
		}
		if (AudioPreload.initialized)
		{
			return;
		}
		AudioPreload.preloads = new Dictionary<string, AudioPreload>();
		string[] files = Directory.GetFiles("Assets/Resources/audio/");
		foreach (string path in files)
		{
			if (!path.EndsWith(".meta"))
			{
				AudioPreload.preload(path);
			}
		}
	}

	/// <summary>
	/// Keys take the form Assets/Resources/audio/&lt;name&gt;.ogg. The logged time is in
	/// milliseconds, because DateTime ticks are 100 ns and 10,000 of them make one millisecond.
	/// </summary>
	public static AudioClip getAudioClip(string clip)
	{
		if (!AudioPreload.preloads.ContainsKey("Assets/Resources/audio/" + clip + ".ogg"))
		{
			return null;
		}
		AudioPreload entry = AudioPreload.preloads["Assets/Resources/audio/" + clip + ".ogg"];
		if (entry.www.progress >= 1f)
		{
			long ticks = DateTime.Now.Ticks;
			if (entry.ac == null)
			{
				entry.ac = entry.www.GetAudioClip(true);
			}
			Debug.Log("Loading file: " + clip + " " + (DateTime.Now.Ticks - ticks) / 10000.0);
			return entry.ac;
		}
		return null;
	}

	public static void preload(string f)
	{
		AudioPreload entry = new AudioPreload();
		string url = "file://" + Directory.GetCurrentDirectory() + "/" + f;
		url = url.Replace("\\", "/");
		entry.www = new WWW(url);
		AudioPreload.preloads[f] = entry;
	}
}
