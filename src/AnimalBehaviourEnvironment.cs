/*
 * Decides what a single animal notices and what it may eat or must flee from. canSee and canHear
 * are the perception tests; getHunter and getTarget scan every animal or item through them and
 * keep the nearest match. canEat ranks prey purely by the size constants. The `animal` field must
 * be assigned before use, because canHear, getHunter and getTarget read it without a null check.
 */
using UnityEngine;


public class AnimalBehaviourEnvironment  {
	public static string classHerbivore = "herbivore";

	/// <summary>
	/// Size ranks compared by canEat, where a higher rank eats any strictly lower one; the player
	/// sits at 3.
	/// </summary>
	public static int sizeTiny = 0;
	public static int sizeMedium = 1;
	public static int sizeLarge = 2;
	public static int sizePlayer = 3;
	public static int sizeHuge = 4;
	public static int sizeBoss = 5;

    public ItemPropertyAnimal animal;

	public string animalGroup;
	public int animalSize;

	public string[] exceptFields() {
		return new string[]{"animal"};
	}

	public void setup(string _animalGroup, int _size) {
		animalGroup = _animalGroup;
		animalSize = _size;
	}

	public bool canSee(Item i) {
		if (i == null) {
			return false;
		}

		if (animal == null) {
			return false;
		}

		if (animal.item == null) {
			return false;
		}

		// Vision is a box 3 units tall and 10 wide, limited to the half the animal faces. For
		// example, an item 1 up and 4 to the right is seen when dir > 0. When dir is 0 or below,
		// only items at or left of the animal's x count.
		if( Mathf.Abs(i.transform.position.y - animal.item.transform.position.y) < 1.5f) {
			if ( Mathf.Abs(i.transform.position.x - animal.item.transform.position.x) < 5 ) {
				if (animal.dir > 0  == i.transform.position.x > animal.item.transform.position.x ) {
					return true;
				}
			}
		}

		return false;
	}

	public bool canHear(Item i) {
		// Only the player can be heard: in normal state, with runProgress above 10, and within 3
		// units of this animal.
		if (i == Player.current.item && Player.current.state == Player.stateNormal && Player.current.runProgress > 10 && animal.item.distanceToPlayer() < 3) {
			return true;
		}

		return false;
	}

	public void update() {
		if (animal.item == null) {
			Debug.Log("got null item: " + animal);
		}
	}

	/// <summary>
	/// Returns the nearest animal that can eat this one and is seen or heard by it.
	/// </summary>
	public Item getHunter() {
		Item targetHunter = null;
		float nearestDistance = 0;

        foreach (ItemPropertyAnimal p in ItemPropertyAnimal.allAnimals())
        {
			// The animal itself is skipped. For the others, this animal must see or hear them, and
			// they must be able to eat it.
			if(p == animal){
				continue;
			}

			if (canSee(p.item) || canHear(p.item)) {
                if (p.environment.canEat(animal.item) == true)
                {
					// nearestDistance starts at 0, so the null check lets the first match seed it;
					// later matches replace it only when strictly closer.
					if(targetHunter == null || Vector3.Distance(p.item.transform.position,animal.item.transform.position) < nearestDistance) {
						targetHunter = p.item;
						nearestDistance = Vector3.Distance(p.item.transform.position,animal.item.transform.position);
					}
				}
			}
		}

		return targetHunter;
	}

	public Item getTarget() {
		Item targetObject = null;
		float nearestDistance = 0;

		foreach (Item item in Item.allItems) {	
			if (canSee(item) || canHear(item)) {
				if (canEat(item) == true) {
					if(targetObject == null || Vector3.Distance(item.transform.position,animal.item.transform.position) < nearestDistance) {
						// markedForEating returns false for every item, so this test never
						// excludes anything.
						if (markedForEating(item) == false) {
							targetObject = item;
							nearestDistance = Vector3.Distance(item.transform.position,animal.item.transform.position);
						}
					}
				}
			}
		}

		return targetObject;
	}

	public bool markedForEating(Item i) {
		return false;
	}

	public bool canEat(Item i) {
		// Items held in an inventory are never prey.
		if (i.inInventory() == true) {
			return false;
		}

		if (i.hasProperty("Animal")) {
			ItemPropertyAnimal p = i.getProperty("Animal") as ItemPropertyAnimal;
			// Only items with an Animal property qualify, and only when strictly smaller. A medium
			// (1) eats a tiny (0) but not another medium.
			if (p.environment.animalSize < animalSize) {
				return true;
			}
		}

		return false;
	}
}
