/*
 * When crafting is applied, this calls applyTo once for each crafting-screen item that has any
 * property appliesTo accepts. By default appliesTo accepts everything and applyTo does nothing, so
 * subclasses override both.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyCraftingApply : ItemProperty
{
	public ItemPropertyCraftingApply ()
	{
	}
	public override void craftingApplied ()
	{
		foreach(var i in CraftingScreen.current.items)
		{
			bool addIt = false;
			foreach(var ip in i.properties)
			{
				if(appliesTo(ip))
				{
					addIt = true;
				}
			}
			if(addIt)
			{
				applyTo(i);
			}
		}
	}
	public virtual void applyTo(Item i)
	{

	}
	public virtual bool appliesTo(ItemProperty ip)
	{
		return true;
	}
}
