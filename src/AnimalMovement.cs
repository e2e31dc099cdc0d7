/*
 * Base for an animal's movement mode, bound to its item through the `item` field. Subclasses
 * override updateMovement. getTargets collects every item in Item.allItems that the animal
 * property's canEat accepts.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalMovement {
	public Item item;

	public string[] exceptFields() {
		return new string[]{"item"};
	}

	public virtual void updateMovement() {


	}

	public ItemPropertyAnimal animal() {
		return item.getProperty("Animal") as ItemPropertyAnimal;
	}

	public virtual List<Item> getTargets() {
		ItemPropertyAnimal a = item.getProperty("Animal") as ItemPropertyAnimal;
		List<Item> targets = new List<Item>();

		foreach (Item i in Item.allItems) {
			if (a.canEat(i)) {
				targets.Add(i);
			}
		}
		
		return targets;
	}

}
