/*
 * Shot damage whose empty update turns off decay and removal; it prefixes the name with Shot.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageShot : ItemPropertyDamage
{
	public ItemPropertyDamageShot ()
	{
	}
	public override void update ()
	{
	}
	public override string modifyName (string name)
	{
		return "Shot " + name;
	}
}
