/*
 * Caps how many channels with the same sound name may exist at once; the limits table is built
 * lazily on the first query.
 */
using System.Collections.Generic;

public class AudioChannelLimits
{
	public static Dictionary<string, int> limits;

	public static void init()
	{
		if (AudioChannelLimits.limits != null)
		{
			return;
		}
		AudioChannelLimits.limits = new Dictionary<string, int>();
		AudioChannelLimits.addLimit("leaves_rustle_**", 2);
	}

	public static void addLimit(string sound, int limit)
	{
		AudioChannelLimits.limits[sound] = limit;
	}

	/// <summary>
	/// Counts every channel in AudioChannel.channels with exactly this name, wildcards included.
	/// With the limit of 2 for leaves_rustle_**, a third request is refused while two are alive.
	/// Names without a limit always pass.
	/// </summary>
	public static bool tooMany(string sound)
	{
		AudioChannelLimits.init();
		if (!AudioChannelLimits.limits.ContainsKey(sound))
		{
			return false;
		}
		int playing = 0;
        foreach (AudioChannel channel in AudioChannel.channels)
        {
            if (channel.name == sound)
            {
                playing++;
            }
        }
		return playing >= AudioChannelLimits.limits[sound];
	}
}
