/*
 * Damage kind with no overrides, so it behaves as the base damage does.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyDamageCharred : ItemPropertyDamage
{
	public ItemPropertyDamageCharred ()
	{
	}
}
