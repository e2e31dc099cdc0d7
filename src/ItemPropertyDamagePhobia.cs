/*
 * Phobia damage that loses 0.01 per unpaused update on top of the base decay. Its icon fills five
 * times faster, reaching full at severity 20.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamagePhobia : ItemPropertyDamage
{
	public ItemPropertyDamagePhobia ()
	{
	}
	public override void update ()
	{
		base.update();
		if(!paused())
		{
			severity -= 0.010f;
		}
		if(item.hasProperty("Player"))
		{
		}
	}

	public override int iconSlot ()
	{
		return 23;
	}
	public override string iconName ()
	{
		return "Animal\nPhobia";
	}
	public override float iconProgress ()
	{
		return base.iconProgress() * 5.0f;
	}
}
