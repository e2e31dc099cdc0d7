/*
 * When the number of items named "secret" drops below last tick's count, plays a sound once, fades
 * the item out over 20 ticks, then hides it.
 */
using System;
using UnityEngine;

public class ItemPropertySecret : ItemProperty
{
	public int breakableCount;

	public int removing;

	public override void update()
	{
		if (this.countSecretBlocks() < this.breakableCount && this.removing == 0)
		{
			Audio.playSound("secret_**", base.item.gameObject);
			this.removing = 1;
		}
		// removing is 0 until triggered, then counts up each tick, e.g. alpha 0.5 at 10.
		if (this.removing > 0)
		{
			this.removing++;
			GameObjectTools.setAlpha(base.item.gameObject, 1f - this.removing / 20f);
			if (this.removing > 20)
			{
				base.item.renderer.enabled = false;
			}
		}
		this.breakableCount = this.countSecretBlocks();
	}

	public int countSecretBlocks()
	{
		int count = 0;
		foreach (Item other in Item.allItems)
		{
			if (!(other == null) && other.name.IndexOf("secret") != -1)
			{
				count++;
			}
		}
		return count;
	}
}
