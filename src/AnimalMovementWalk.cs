/*
 * Drives a side-on walking animal. The `direction` field (±1) steers the model's yaw and the
 * emoticon's mirroring. walk, walkRandomly, walkTowardsTarget, walkAwayFromTarget and
 * growlAtTargets set the `walking` and `growling` flags and push x velocity. The next
 * updateMovement call reads those flags to choose animation and sound loops, then clears them.
 * Flags therefore only count if set between two updateMovement calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalMovementWalk : AnimalMovement {
	public int direction = 1;

	public float rotation;

	public float maxSpeed = 12f;

	public string anim;

	public int growlProgress;

	public bool walking = false;
	public bool growling = false;

	public int walkDirection = 0;
	public int nextDirectionChange;

	public override void updateMovement() {
		ItemPropertyAnimal a = item.getProperty("Animal") as ItemPropertyAnimal;
		
		if (a.emoticon != null) {
			// The emoticon is mirrored on x when facing left so it flips with the animal.
			if (direction == 1) {
				a.emoticon.gameObject.transform.localScale = Vector3.one;
			}
			else {
				Vector3 scale = Vector3.one;
				scale.x = -1;
				a.emoticon.gameObject.transform.localScale = scale;
			}
		}

		if (direction == 1) {
			// Yaw eases 20 degrees per call toward ±80. From 0 it reaches 80 in four calls; a full
			// turn from -80 takes eight.
			rotation += 20;
			if (rotation > 80) {
				rotation = 80;
			}
		}
		else {
			rotation -= 20;
			if (rotation < -80) {
				rotation = -80;
			}
		}

		item.transform.eulerAngles = new Vector3(0,rotation,0);

		if (item.inInventory() == false) {
			Vector3 pos = item.transform.position;
			// Outside an inventory the animal is pinned to the z = 10 plane.
			pos.z = 10;
			item.transform.position = pos;
		}

		// Animation priority is death, then run (any target), then growl, then walk, then idle.
		if (a.dead == true) {
			anim = "death";
		}
		else if (a.target != null) {
			anim = "run";
		}
		else if (growling == true) {
			anim = "growl";
		}
		else if (walking == true) {
			anim = "walk";
		}
		else {
			anim = "idle";
		}

		// A clip plays only if the animation has one by that name; while a ModificationScreen is
		// open all animation stops instead.
		if (item.gameObject.animation[anim] != null) {
			if (ModificationScreen.current == null) {
				item.gameObject.animation.CrossFade(anim);
			}
			else {
				item.gameObject.animation.Stop();
			}
		}

		int soundLoop = 0;

		if (growling == true) {
			soundLoop = 0;
		}
		else if (walking == true) {
			soundLoop = 1;
		}
		else {
			soundLoop = 2;
		}

		if (a.dead == true) {
			// 99999 matches none of 0, 1 or 2, so all three sound loops switch off for a dead
			// animal.
			soundLoop = 99999;
		}

		Audio.setSoundPlaying(a.baseAnimalName() + "_idle_**",item.gameObject,soundLoop == 2);
		Audio.setSoundPlaying(a.baseAnimalName() + "_move_**",item.gameObject,soundLoop == 1);
		Audio.setSoundPlaying(a.baseAnimalName() + "_growl_**",item.gameObject,soundLoop == 0);

		walking = false;
		growling = false;
	}

	public void growlAtTargets() {
		List<Item> targets = getTargets();

		Item targetItem = null;
		float targetDistance = 0;

		foreach (Item i in targets) {
			// Picks the nearest eatable item; the null check seeds targetDistance, which starts at
			// 0.
			if (i.distanceTo(item) < targetDistance || targetItem == null) {
				targetItem = i;
				targetDistance = i.distanceTo(item);
			}
		}

		// Within 5 units, growlProgress rises by one per call and the animal turns to face the
		// target. From the 101st consecutive call on, the target is set and the attack sound plays
		// on each call.
		if (targetItem != null && targetDistance < 5) {
			growlProgress++;

			growling = true;

			if (targetItem.transform.position.x < item.transform.position.x) {
				direction = -1;
			}
			else {
				direction = 1;
			}

			if (growlProgress > 100) {
				animal().target = targetItem;
				Audio.playSound(animal().baseAnimalName() + "_attack_**",item.gameObject);
			}
		}
		else {
			// Losing the target resets the counter, so the growl must build up from zero again.
			growling = false;
			growlProgress = 0;
		}
	}

	public void walkRandomly(float speed) {
		ItemPropertyAnimal a = item.getProperty("Animal") as ItemPropertyAnimal;

		if (a.dead == true) {
			return;
		}

		maxSpeed = speed;

		nextDirectionChange--;
		if (nextDirectionChange < 0) {
			// Range(0,100) yields 0–99, so 60% of choices stand still and the rest split evenly
			// between left and right. A choice is held for 50–79 calls.
			if (UnityEngine.Random.Range(0,100) < 60) {
				walkDirection = 0;
			}
			else {
				walkDirection = UnityEngine.Random.Range(0,100) >= 50 ? 1 : -1;
			}
			
			
			nextDirectionChange = UnityEngine.Random.Range(50,80);
		}

		if (walkDirection != 0) {
			// Acceleration is fixed at 2; the `speed` argument only sets the maxSpeed cap.
			walk(walkDirection, 2);
		}
	}

	public void walkAwayFromTarget(Item walkTarget) {
		ItemPropertyAnimal a = item.getProperty("Animal") as ItemPropertyAnimal;

		if (a.dead == true) {
			return;
		}

		maxSpeed = 14f;

		Vector3 targetLocation = walkTarget.transform.position;

		if (targetLocation.x < item.transform.position.x) {
			// Fleeing moves away from the target on x, with acceleration 10 under a 14 cap.
			walk(1,10);
		} else {
			walk(-1,10);
		}
	}

	public void walkTowardsTarget(Item walkTarget) {
		ItemPropertyAnimal a = item.getProperty("Animal") as ItemPropertyAnimal;

		if (a.dead == true) {
			return;
		}

		maxSpeed = 12f;

		Vector3 targetLocation = walkTarget.transform.position;

		if (targetLocation.x < item.transform.position.x) {
			walk(-1, 2);
		} else {
			walk(1, 2);
		}
	}

	public void walk(int _direction, float acceleration = 1) {
		ItemPropertyAnimal a = item.getProperty("Animal") as ItemPropertyAnimal;
		
		walking = true;
		direction = _direction;
		// a.dir is the field AnimalBehaviourEnvironment.canSee reads as the animal's facing.
		a.dir = _direction;
		
		// The signed push: walk(-1, 2) passes -2 together with the maxSpeed cap.
		float speed = acceleration * direction;
		
		GameObjectTools.addXVelocityUntilSpeed(item.gameObject, speed, maxSpeed);
	}
}
