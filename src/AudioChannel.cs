using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One playing sound instance. It follows its source object and is destroyed once it stops,
/// finishes fading or loses its source.
/// </summary>
public class AudioChannel
{
	public static List<AudioChannel> channels = new List<AudioChannel>();

	public static Dictionary<string, AudioClip[]> cachedClips = new Dictionary<string, AudioClip[]>();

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

	private float oldVolumeSet = -0.1f;

	public int notBeenPlayingTicks;

	/// <summary>
	/// A name with "*" picks a random numbered variant. The number of stars sets the zero padding,
	/// so "step_**" tries step_00, step_01 and so on. Results are cached under the starred name.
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
			int num = 0;
			if (name.Contains("***"))
			{
				num = 3;
			}
			else if (name.Contains("**"))
			{
				num = 2;
			}
			else
			{
				num = 1;
			}
			while (name.Contains("**"))
			{
				name = name.Replace("**", "*");
			}
			List<AudioClip> list = new List<AudioClip>();
			for (int i = 0; i < 999; i++)
			{
				string text = i.ToString();
				while (text.Length < num)
				{
					text = "0" + text;
				}
				text = name.Replace("*", text);
				string str = "Assets/Resources/audio/" + text + ".ogg";
				// Scanning stops at the first gap after index 0, whether the preload table (when
				// preloading is on) lacks the file or the load fails. Index 0 may be missing, so
				// numbering can start at 1.
				if (AudioPreload.usingAudioPreload && !AudioPreload.preloads.ContainsKey(str) && i > 0)
				{
					break;
				}
				AudioClip audioClip = Resources.Load("audio/" + text) as AudioClip;
				if (audioClip != null)
				{
					list.Add(audioClip);
				}
				else if (i > 0)
				{
					break;
				}
			}
			AudioClip[] value = list.ToArray();
			AudioChannel.cachedClips[path] = value;
		}
		AudioClip[] array = AudioChannel.cachedClips[path];
		if (array.Length == 0)
		{
			return null;
		}
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	public static AudioChannel create(string name, GameObject source)
	{
		// If the clip is not found, the channel still gets added but has no source, so it is
		// removed on the next update.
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

	public static void update()
	{
		if (KeyboardTools.GetDeveloperKeyDown(KeyCode.M))
		{
			Debug.Log("***");
            foreach (AudioChannel audioChannel in AudioChannel.channels)
            {
                Debug.Log(audioChannel.name);
            }
		}
		// Removals are collected first because the list cannot be changed while it is being
		// enumerated.
		List<AudioChannel> list = null;
        foreach (AudioChannel audioChannel2 in AudioChannel.channels)
        {
            audioChannel2._update();
            if (audioChannel2._shouldRemove)
            {
                if (list == null)
                {
                    list = new List<AudioChannel>();
                }
                list.Add(audioChannel2);
            }
        }
		if (list != null)
		{
            foreach (AudioChannel audioChannel3 in list)
            {
                AudioChannel.channels.Remove(audioChannel3);
                audioChannel3.destroy();
            }
		}
	}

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
		// Play is retried during the first ticks in case the first start did not take.
		if (this.ticks < 3 && !this.source.isPlaying)
		{
			this.source.Play();
		}
		bool flag = false;
		if (!this.source.isPlaying && !this.source.loop && this.hasBeenPlaying)
		{
			flag = true;
		}
		if (flag)
		{
			this.notBeenPlayingTicks++;
			// The channel must stay stopped for more than 10 ticks before it is removed, which
			// covers short gaps right after a start.
			if (this.notBeenPlayingTicks > 10)
			{
				this._shouldRemove = true;
			}
		}
		else
		{
			this.notBeenPlayingTicks = 0;
		}
		if (this.fadingOut)
		{
			this.fadeOutTicks++;
			if ((float)this.fadeOutTicks > this.fadeOutTime)
			{
				this._shouldRemove = true;
			}
		}
	}

	public static AudioChannel getChannel(string sound, GameObject source)
	{
        foreach (AudioChannel audioChannel in AudioChannel.channels)
        {
            if (audioChannel.gameObjectSource == source && audioChannel.name == sound)
            {
                return audioChannel;
            }
        }
		return null;
	}

	public void destroy()
	{
		UnityEngine.Object.Destroy(this.go);
	}

	public float getVolume()
	{
		float num = 1f;
		if (this.fadingOut)
		{
			// The fade runs linearly from 1 to 0 over fadeOutTime ticks.
			num = 1f - (float)this.fadeOutTicks / (float)this.fadeOutTime;
		}
		if (this.ignoreGameVolume)
		{
			num *= Audio.gameMasterVolume;
		}
		else
		{
			num *= Audio.gameVolume;
		}
		return this.masterVolume * this.userVolume * num;
	}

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

	public void setLooping(bool loop)
	{
		this.looping = loop;
		if (this.source != null)
		{
			this.source.loop = loop;
		}
	}
}
