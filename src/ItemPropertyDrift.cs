/*
 * Makes the item float upward 0.01 per update while swaying sideways along a sine curve driven by
 * its random tick counter.
 */
using UnityEngine;

public class ItemPropertyDrift : ItemProperty {
	
	public ItemPropertyDrift() {
	}
	
	public override void update() {
		item.transform.position += Vector3.up * 0.01f;
		item.transform.position += Vector3.right * Mathf.Sin( randTicks/100.0f ) * 0.01f;
	}
}
