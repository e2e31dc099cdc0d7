/*
 * Illness damage that drops by 0.25 on every 100th unpaused tick, without running the base update
 * or its removal. It shows a poisoning icon in slot 27.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageSick : ItemPropertyDamage
{
	public ItemPropertyDamageSick ()
	{
	}
	public override void update ()
	{
		if(!paused() && ticks % 100 == 0)
		{
			severity -= 0.25f;
		}
	}

	public override int iconSlot ()
	{
		return 27;
	}
	public override string iconName ()
	{
		return "Food/Water\nPoisoning";
	}
	public override string modifyName (string name)
	{
		return "Ill " + name;
	}
}
