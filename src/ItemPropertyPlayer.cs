/*
 * Player property holding a static start location, a clothing name and a bandage list. Each update
 * shows the cape renderer only when clothes is non-empty and hides the other clothing parts.
 * getCurrentItem returns the item of the first selected inventory it finds, or null if none is
 * selected.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ItemPropertyPlayer : ItemPropertyAnimal
{
	public static Vector3 startLocation;
	public string clothes = string.Empty;
	public List<string> bandages = new List<string>();
	public ItemPropertyPlayer ()
	{
	}
	public override void update ()
	{
		GameObject.Find("player/man/C:cape").renderer.enabled = (clothes != string.Empty);
		GameObject.Find("player/man/C:chest").renderer.enabled = false;
		GameObject.Find("player/man/C:leg").renderer.enabled = false;
		GameObject.Find("player/man/C:head").renderer.enabled = false;
		GameObject.Find("player/man/C:arm").renderer.enabled = false;
	}
	public Item getCurrentItem()
	{
		foreach(Inventory i in Inventory.all)
		{
			if(i.selected)
			{
				return i.item;
			}
		}
		return null;
	}
}
