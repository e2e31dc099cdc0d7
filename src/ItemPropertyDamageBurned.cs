/*
 * Burn damage that prefixes names with Burned and shows a Burned icon in slot 4, while keeping the
 * base decay and removal.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageBurned : ItemPropertyDamage
{
	public ItemPropertyDamageBurned ()
	{
	}
	public override string modifyName (string name)
	{
		return "Burned " + name;
	}
	public override int iconSlot ()
	{
		return 4;
	}
	public override string iconName ()
	{
		return "Burned";
	}
}
