/*
 * Wraps one sound effect: a cloned Empty object with an AudioSource that follows a source
 * GameObject. All live channels sit in the static channels list. create adds to it, and the static
 * update, driven by Audio.update, ticks each channel and destroys the flagged ones after the loop.
 * Clip names with asterisks stand for numbered variants; these are resolved once into cachedClips
 * and picked at random per channel. The volume is the product of the channel's own factors, its
 * fade-out and the global game volume from Audio.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioChannel
{
	public static List<AudioChannel> channels = new List<AudioChannel>();

	/// <summary>
	/// Keyed by the wildcard name as passed in, before the asterisks are collapsed.
	/// </summary>
	public static Dictionary<string, AudioClip[]> cachedClips = new Dictionary<string, AudioClip[]>();

	/// <summary>
	/// Set by _update; the static update removes and destroys the channel on the same tick.
	/// </summary>
	public bool _shouldRemove;

	public string name;

	public GameObject gameObjectSource;

	public AudioSource source;

	public GameObject go;

	public AudioClip clip;

	public float masterVolume = 1f;

	public float userVolume = 1f;

	public bool ignoreGameVolume;

	public bool fadingOut;

	public int fadeOutTime;

	public int fadeOutTicks;

	public int ticks;

	private bool hasBeenPlaying;

	private bool looping;

	/// <summary>
	/// Starts at -0.1 so that the first _update writes the computed volume, which is not negative,
	/// to the source.
	/// </summary>
	private float oldVolumeSet = -0.1f;

	/// <summary>
	/// Counts consecutive ticks a non-looping source has been stopped; after more than 10 the
	/// channel is removed.
	/// </summary>
	public int notBeenPlayingTicks;

	/// <summary>
	/// A name without asterisks loads that clip directly. Otherwise the run of asterisks sets the
	/// zero-padded width. For "step_**", digits is 2 and the name becomes "step_*", so step_00,
	/// step_01 and so on are tried in order until the first gap after index 0. The found clips are
	/// cached, and one is chosen at random on each call; an empty list yields null.
	/// </summary>
	public static AudioClip getClip(string name)
	{
        string path = name;
		if (!name.Contains("*"))
		{
			return Resources.Load("audio/" + name) as AudioClip;
		}
		if (!AudioChannel.cachedClips.ContainsKey(path))
		{
			int digits = 0;
			if (name.Contains("***"))
			{
				digits = 3;
			}
			else if (name.Contains("**"))
			{
				digits = 2;
			}
			else
			{
				digits = 1;
			}
			while (name.Contains("**"))
			{
				name = name.Replace("**", "*");
			}
			List<AudioClip> clips = new List<AudioClip>();
			for (int i = 0; i < 999; i++)
			{
				string variant = i.ToString();
				while (variant.Length < digits)
				{
					variant = "0" + variant;
				}
				variant = name.Replace("*", variant);
				string file = "Assets/Resources/audio/" + variant + ".ogg";
				// Scanning stops at the first gap after index 0, whether the preload table (when
				// preloading is on) lacks the file or the load fails. Index 0 may be missing, so
				// numbering can start at 1.
				if (AudioPreload.usingAudioPreload && !AudioPreload.preloads.ContainsKey(file) && i > 0)
				{
					break;
				}
				AudioClip clip = Resources.Load("audio/" + variant) as AudioClip;
				if (clip != null)
				{
					clips.Add(clip);
				}
				else if (i > 0)
				{
					break;
				}
			}
			AudioChannel.cachedClips[path] = clips.ToArray();
		}
		AudioClip[] cached = AudioChannel.cachedClips[path];
		if (cached.Length == 0)
		{
			return null;
		}
		return cached[UnityEngine.Random.Range(0, cached.Length)];
	}

	/// <summary>
	/// When no clip is found, the channel is still added, with no source and a null name, so it is
	/// dropped on the next update. When a clip exists, the channel is placed at the source's
	/// position with Doppler off, and _update starts it playing.
	/// </summary>
	public static AudioChannel create(string name, GameObject source)
	{
		AudioChannel audioChannel = new AudioChannel();
		AudioClip clip = AudioChannel.getClip(name);
		if (clip != null)
		{
			audioChannel.gameObjectSource = source;
			audioChannel.go = (UnityEngine.Object.Instantiate(GameObject.Find("Empty")) as GameObject);
			audioChannel.go.name = "Sound " + name + " " + clip.name;
			audioChannel.source = (audioChannel.go.AddComponent("AudioSource") as AudioSource);
			audioChannel.source.clip = clip;
			audioChannel.go.transform.position = source.transform.position;
			audioChannel.name = name;
			audioChannel.source.dopplerLevel = 0f;
		}
		AudioChannel.channels.Add(audioChannel);
		return audioChannel;
	}

	/// <summary>
	/// Removals are collected first and applied after the loop, because removing from channels
	/// while enumerating it would throw. The developer M key logs each channel's name.
	/// </summary>
	public static void update()
	{
		if (KeyboardTools.GetDeveloperKeyDown(KeyCode.M))
		{
			Debug.Log("***");
            foreach (AudioChannel channel in AudioChannel.channels)
            {
                Debug.Log(channel.name);
            }
		}
		List<AudioChannel> removed = null;
        foreach (AudioChannel channel in AudioChannel.channels)
        {
            channel._update();
            if (channel._shouldRemove)
            {
                if (removed == null)
                {
                    removed = new List<AudioChannel>();
                }
                removed.Add(channel);
            }
        }
		if (removed != null)
		{
            foreach (AudioChannel channel in removed)
            {
                AudioChannel.channels.Remove(channel);
                channel.destroy();
            }
		}
	}

	/// <summary>
	/// Order matters. The position follows the source object first, then the volume is written only
	/// when it changed, then playback starts. A looping channel whose source object is gone is
	/// removed; a non-looping one keeps playing where it was.
	/// </summary>
	public void _update()
	{
		this.ticks++;
		if (this.source == null)
		{
			this._shouldRemove = true;
			return;
		}
		if (this.gameObjectSource != null)
		{
			this.go.transform.position = this.gameObjectSource.transform.position;
		}
		else if (this.looping)
		{
			this._shouldRemove = true;
		}
		if (this.getVolume() != this.oldVolumeSet)
		{
			this.source.volume = this.getVolume();
			this.oldVolumeSet = this.getVolume();
		}
		this.hasBeenPlaying = true;
		// ticks was already incremented, so Play is retried only on the first two ticks.
		if (this.ticks < 3 && !this.source.isPlaying)
		{
			this.source.Play();
		}
		bool stopped = false;
		// hasBeenPlaying is set just above, so any stopped non-looping source counts as stopped
		// here.
		if (!this.source.isPlaying && !this.source.loop && this.hasBeenPlaying)
		{
			stopped = true;
		}
		if (stopped)
		{
			this.notBeenPlayingTicks++;
			if (this.notBeenPlayingTicks > 10)
			{
				this._shouldRemove = true;
			}
		}
		else
		{
			this.notBeenPlayingTicks = 0;
		}
		// fadeOutTicks rises by one each tick; removal comes once it exceeds fadeOutTime, one tick
		// after the volume reaches 0.
		if (this.fadingOut)
		{
			this.fadeOutTicks++;
			if ((float)this.fadeOutTicks > this.fadeOutTime)
			{
				this._shouldRemove = true;
			}
		}
	}

	/// <summary>
	/// Matches both the source object and the exact sound name, and returns the first match or
	/// null.
	/// </summary>
	public static AudioChannel getChannel(string sound, GameObject source)
	{
        foreach (AudioChannel channel in AudioChannel.channels)
        {
            if (channel.gameObjectSource == source && channel.name == sound)
            {
                return channel;
            }
        }
		return null;
	}

	public void destroy()
	{
		UnityEngine.Object.Destroy(this.go);
	}

	/// <summary>
	/// Example: fadingOut with fadeOutTime 25 and fadeOutTicks 10 gives 1 - 10/25 = 0.6. That is
	/// then multiplied by Audio.gameVolume, masterVolume and userVolume. With ignoreGameVolume the
	/// master game volume is used instead, so the intro and camera fades do not apply.
	/// </summary>
	public float getVolume()
	{
		float volume = 1f;
		if (this.fadingOut)
		{
			volume = 1f - (float)this.fadeOutTicks / this.fadeOutTime;
		}
		if (this.ignoreGameVolume)
		{
			volume *= Audio.gameMasterVolume;
		}
		else
		{
			volume *= Audio.gameVolume;
		}
		return this.masterVolume * this.userVolume * volume;
	}

	/// <summary>
	/// Clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
	/// </summary>
	public void setVolume(float vol)
	{
		if (vol > 1f)
		{
			vol = 1f;
		}
		if (vol < 0f)
		{
			vol = 0f;
		}
		this.userVolume = vol;
	}

	/// <summary>
	/// looping is kept even without a source, so that _update can drop a looping channel once its
	/// source object is gone.
	/// </summary>
	public void setLooping(bool loop)
	{
		this.looping = loop;
		if (this.source != null)
		{
			this.source.loop = loop;
		}
	}
}
