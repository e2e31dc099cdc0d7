/*
 * Bleeding damage that grows by 0.1 on every 100th unpaused tick. Its update skips the base, so it
 * does not decay or remove itself there. The icon steps from open wound (below 50) to infected
 * (below 75) to festering.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageBleeding : ItemPropertyDamage
{
	public ItemPropertyDamageBleeding ()
	{
	}
	public override void update ()
	{
		if(!paused() && ticks %100==0)
		{
			severity += 0.1f;
		}
	}

	public override string modifyName (string name)
	{
		return "Bleeding " + name;
	}
	public override string iconName ()
	{
		if(severity < 50.0f)
		{
			return "Open\nWound";
		}
		else if(severity < 75.0f)
		{
			return "Infected\nWound";
		}
		else
		{
			return "Festering\nWound";
		}
	}
	public override int iconSlot ()
	{
		if(severity < 50.0f)
		{
			return 14;
		}
		else if(severity < 75.0f)
		{
			return 19;
		}
		else
		{
			return 25;
		}
	}
}
