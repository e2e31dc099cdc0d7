/*
 * Makes an animal bleed when it is hit on the side that direction points to: the unit offset to
 * the animal must have a dot product above 0.5 with direction, which means within 60 degrees.
 */
using UnityEngine;

public class ItemPropertyCauseDamage : ItemProperty {
	public Vector3 direction = Vector3.up;
	public override void handleHit(Item other) {
		base.handleHit(other);
		if(other.hasProperty("Animal")) {
			if(Vector3.Dot((other.gameObject.transform.position-item.transform.position).normalized,direction.normalized)>0.5f) {
				other.damage(new ItemPropertyDamageBleeding());
			}
		}
	}
}
