/*
 * Keeps the global volume state and one looping music source, and creates AudioChannel instances
 * for sound effects. update is meant to run once per tick. It either advances the intro fade or
 * follows CameraControl.current's fade volume, then sets the music source's volume and ticks every
 * channel. playSound obeys AudioChannelLimits, while setSoundPlaying keeps a sound alive only for
 * as long as it is called each tick.
 */
using System;
using UnityEngine;

public class Audio
{
	public static GameObject musicObject;
	public static AudioSource musicSource;

	public static float gameVolume;
	public static float musicVolume;

	/// <summary>
	/// Tick counter for the intro fade; 0 means no intro fade is running, and update counts up from
	/// any positive value.
	/// </summary>
	public static int introVolumeFade;

	public static string oldAmbients;

	/// <summary>
	/// User-set scales that are applied on top of the intro and camera fades.
	/// </summary>
	public static float musicMasterVolume = 1f;
	public static float gameMasterVolume = 1f;

	/// <summary>
	/// The first call clones the scene object named Empty, gives it a looping AudioSource and
	/// starts it. Later calls only swap the clip, and update restarts playback whenever the source
	/// is not playing.
	/// </summary>
	public static void setMusic(string music)
	{
		AudioClip clip = Resources.Load("audio/" + music) as AudioClip;
		if (Audio.musicObject == null)
		{
			Audio.musicObject = (UnityEngine.Object.Instantiate(GameObject.Find("Empty")) as GameObject);
			Audio.musicSource = (Audio.musicObject.AddComponent("AudioSource") as AudioSource);
			Audio.musicSource.loop = true;
			Audio.musicSource.Play();
		}
		Audio.musicSource.clip = clip;
	}

	/// <summary>
	/// Returns null once the per-name limit in AudioChannelLimits is reached, so callers must allow
	/// for a null channel.
	/// </summary>
	public static AudioChannel playSound(string sound, MonoBehaviour source)
	{
		if (AudioChannelLimits.tooMany(sound))
		{
			return null;
		}
		return AudioChannel.create(sound, source.gameObject);
	}

	public static AudioChannel playSound(string sound, GameObject source)
	{
		if (AudioChannelLimits.tooMany(sound))
		{
			return null;
		}
		return AudioChannel.create(sound, source);
	}

	public static AudioChannel setSoundPlaying(string sound, MonoBehaviour source, bool playing)
	{
		return Audio.setSoundPlaying(sound, source.gameObject, playing);
	}

	/// <summary>
	/// Works as a keep-alive. A new channel starts with a 25-tick fade-out already running, and
	/// each later call finds it by name and source and resets fadeOutTicks to 0. Called every tick,
	/// the sound holds full volume; once the calls stop, it fades over 25 ticks and is removed.
	/// With playing false the method returns null and touches nothing.
	/// </summary>
	public static AudioChannel setSoundPlaying(string sound, GameObject source, bool playing)
	{
		AudioChannel channel = null;
		if (playing)
		{
			channel = AudioChannel.getChannel(sound, source);
			if (channel != null)
			{
				channel.fadeOutTicks = 0;
			}
			else
			{
				channel = AudioChannel.create(sound, source);
				channel.fadingOut = true;
				channel.fadeOutTime = 25;
				channel.fadeOutTicks = 0;
			}
		}
		return channel;
	}

	public static void update()
	{
		if (Audio.introVolumeFade > 0)
		{
			Audio.introVolumeFade++;
			// Game sound stays silent for 120 ticks and then ramps up over 500. Music waits 3000
			// ticks, and the fade ends once the music's 500-tick ramp is done, whatever its master
			// volume.
			Audio.gameVolume = (Audio.introVolumeFade - 120) / 500f * Audio.gameMasterVolume;
			Audio.musicVolume = (Audio.introVolumeFade - 3000) / 500f * Audio.musicMasterVolume;
			if (Audio.gameVolume > 1f)
			{
				Audio.gameVolume = 1f;
			}
			// With the fade starting at 1, this ends it at 3501. musicVolume is then set to its
			// master value, and the next update takes the else branch.
			if (Audio.introVolumeFade - 3000 > 500)
			{
				Audio.introVolumeFade = 0;
				Audio.musicVolume = Audio.musicMasterVolume;
			}
		}
		else
		{
			// Outside the intro, both volumes follow the camera fade, and the first five frames
			// are forced to silence.
			Audio.gameVolume = CameraControl.current.cameraFadeVolume * Audio.gameMasterVolume;
			if (UnityEngine.Time.frameCount < 5)
			{
				Audio.gameVolume = 0f;
			}
			Audio.musicVolume = CameraControl.current.cameraFadeVolume * Audio.musicMasterVolume;
			if (UnityEngine.Time.frameCount < 5)
			{
				Audio.musicVolume = 0f;
			}
		}
		if (Audio.musicSource != null)
		{
			if (!Audio.musicSource.isPlaying)
			{
				Audio.musicSource.Play();
			}
			Audio.musicSource.volume = Audio.musicVolume;
		}
		AudioChannel.update();
	}

	/// <summary>
	/// Only records the concatenated names in oldAmbients when they differ from the last call.
	/// </summary>
	public static void setAmbients(string[] ambients)
	{
		string combined = string.Empty;
		for (int i = 0; i < ambients.Length; i++)
		{
			combined += ambients[i];
		}
		if (combined != Audio.oldAmbients)
		{
			Audio.oldAmbients = combined;
		}
	}
}
