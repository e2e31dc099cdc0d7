using UnityEngine;

public class ItemPropertyPoisoned : ItemProperty
{
	/// <summary>
	/// Declared but never assigned in this class.
	/// </summary>
	private GameObject light;

	public override void added()
	{
		Debug.Log("poisoned");
	}

	public override void removed()
	{
	}

	public override void update()
	{
		// Waits 10 ticks before looking at collisions; the body for unpoisoned neighbours does
		// nothing.
		if (base.ticks > 10)
		{
			foreach (Collision current in base.item.collisions.Values)
			{
				if (current != null && current.collider != null && current.gameObject != null && current.gameObject.GetComponent("Item") != null)
				{
					Item item = current.gameObject.GetComponent("Item") as Item;
					if (!item.hasProperty("ItemPropertyPoisoned"))
					{
					}
				}
			}
		}
	}

	public override string modifyName(string name)
	{
		return "poisoned " + name;
	}
}
