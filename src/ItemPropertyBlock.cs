/*
 * Makes the item kinematic as soon as this property is added.
 */
using UnityEngine;
public class ItemPropertyBlock : ItemProperty {
	public override void added() {
		item.definition.kinematic = true;
	}
}
