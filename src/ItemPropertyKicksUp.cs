/*
 * Kicks the item away from the player when the player's feet touch it.
 */
using System;
using UnityEngine;

public class ItemPropertyKicksUp : ItemProperty
{
	private int lastHitPlayer;

	public override void update()
	{
		if (!base.collidingWithPlayerFeet())
		{
			this.lastHitPlayer++;
		}
		// lastHitPlayer counts only ticks without foot contact, so standing on the item doesn't
		// retrigger it; a new kick needs more than 20 such ticks.
		if (this.lastHitPlayer > 20 && base.collidingWithPlayerFeet())
		{
			float strength = UnityEngine.Random.Range(50f, 500f);
			Vector3 playerPosition = Player.current.transform.position;
			// The push points away from the player's side with a quarter-unit upward part, and is
			// scaled by mass.
			if (playerPosition.x < base.item.transform.position.x)
			{
				base.item.rigidbody.AddForce((Vector3.right + Vector3.up * 0.25f) * strength * base.item.rigidbody.mass);
			}
			else
			{
				base.item.rigidbody.AddForce((Vector3.left + Vector3.up * 0.25f) * strength * base.item.rigidbody.mass);
			}
			this.lastHitPlayer = 0;
		}
	}

	public override void handlePlayerHit(Player other)
	{
	}
}
