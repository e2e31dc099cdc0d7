/*
 * A click toggles the item. Each tick it sums every generator's averaged power and, if the item
 * glows, sets intensity to a quarter of that, or 0 when off.
 */
using UnityEngine;

public class ItemPropertyPowerConsumer : ItemProperty
{
	public bool switchedOn = true;

	public override void update()
	{
		if (base.item.MouseOver(true) && MouseTools.mouseClicking(0))
		{
			this.switchedOn = !this.switchedOn;
		}
		float power = 0f;
		foreach (Item item in Item.allItems)
		{
			if (item.hasProperty("PowerGenerator"))
			{
				ItemPropertyPowerGenerator generator = item.getProperty("PowerGenerator") as ItemPropertyPowerGenerator;
				power += generator.currentPower();
			}
		}
		if (base.item.hasProperty("Glow"))
		{
			ItemPropertyGlow glow = base.item.getProperty("Glow") as ItemPropertyGlow;
			if (this.switchedOn)
			{
				glow.intensity = power / 4f;
			}
			else
			{
				glow.intensity = 0f;
			}
			// With the UI hidden, the item is forced on and its glow is five times stronger.
			if (GameConfig.hideUI)
			{
				this.switchedOn = true;
				glow.intensity *= 5f;
			}
		}
	}
}
