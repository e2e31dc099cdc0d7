/*
 * Marks an item as poisoned: it logs when added and prefixes the name with "poisoned"; update
 * walks its collisions after 10 ticks without changing anything.
 */
using UnityEngine;

public class ItemPropertyPoisoned : ItemProperty
{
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
		if (base.ticks > 10)
		{
			foreach (Collision collision in base.item.collisions.Values)
			{
				if (collision != null && collision.collider != null && collision.gameObject != null && collision.gameObject.GetComponent("Item") != null)
				{
					Item item = collision.gameObject.GetComponent("Item") as Item;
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
