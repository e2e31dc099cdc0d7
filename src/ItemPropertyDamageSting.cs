/*
 * Sting damage that drops by 1 on every 100th unpaused tick, without base removal. The name embeds
 * the current severity, for example "Stung 19.5 " followed by the name.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageSting : ItemPropertyDamage
{
	public ItemPropertyDamageSting ()
	{
	}
	public override void update ()
	{
		if(!paused() && ticks % 100 == 0)
		{
			severity -= 1.0f;
		}
	}

	public override int iconSlot ()
	{
		return 4;
	}
	public override string iconName ()
	{
		return "Stung";
	}
	public override string modifyName (string name)
	{
		return "Stung " + severity + " " + name;
	}
}
