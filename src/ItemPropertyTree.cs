/*
 * A tree can be dragged in construction only while it has no joint property or its joint list is
 * empty.
 */
using UnityEngine;

public class ItemPropertyTree : ItemProperty {
	public ItemPropertyTree() {
	}

	public override void update() {
		base.update();
	}
	
	public override bool canDragInConstruction() {
		if (!item.hasProperty("Joint")) {
			return true;
		}
		return item.getJointProperty().joints.Count == 0;
	}
}
