/*
 * Plays the rustle sound when the player crosses the 2-unit distance either way, at most once per
 * 51 ticks; earlier crossings stay silent.
 */
using UnityEngine;

public class ItemPropertyRustle : ItemProperty
{
	public bool lastClose;

	public int lastRustle;

	public string rustleSound = "leaves_rustle_**";

	public override void update()
	{
		this.lastRustle++;
		bool close = this.item.distanceToPlayer() < 2f;
		if (this.lastClose != close)
		{
			if (this.lastRustle > 50)
			{
				Audio.playSound(this.rustleSound, this.item.gameObject);
				this.lastRustle = 0;
			}
			this.lastClose = close;
		}
	}
}
