/*
 * Keeps this object behind and above the player, and carries the music source and any channels
 * attached to this object along with it. Update moves toward the target by up to 1 unit per call.
 * LateUpdate and FixedUpdate move only when the gap is under 1 unit, and then they land exactly on
 * the target.
 */
using UnityEngine;

public class AudioListenerUpdator : MonoBehaviour
{
	public static AudioListenerUpdator current;

	private void Start()
	{
		AudioListenerUpdator.current = this;
	}

	public void Update()
	{
		this.shift(true);
	}

	public void shift(bool lerp = false)
	{
		// The target is 2 units back and 1 unit up from the player.
		Vector3 target = Player.current.transform.position + Vector3.back * 2f + Vector3.up * 1f;
		if (lerp || Vector3.Distance(target, base.transform.position) < 1f)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, target, 1f);
		}
		// Channels are repositioned only when music exists, because the whole block depends on
		// musicSource.
		if (Audio.musicSource != null)
		{
			Audio.musicSource.transform.position = base.transform.position;
            foreach (AudioChannel channel in AudioChannel.channels)
            {
                if (channel.gameObjectSource == base.gameObject)
                {
                    channel.source.transform.position = base.transform.position;
                }
            }
		}
	}

	public void LateUpdate()
	{
		this.shift(false);
	}

	public void FixedUpdate()
	{
		this.shift(false);
	}
}
