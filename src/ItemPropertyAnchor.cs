/*
 * Anchors an item to the level and to nearby composite items. While the item is being dragged,
 * update makes it kinematic when the nearest block lies within 1.5 units on both x and y. When the
 * drag ends, it joins to each on-screen composite item close enough. attach builds a locked,
 * motorised joint kept in the item's Joint property and skips items already joined. A right click
 * destroys those joints, removes the Joint property and releases the anchor.
 */
using UnityEngine;

public class ItemPropertyAnchor : ItemProperty {
	public bool securing = false;
	public bool attachParticlesPlayed = false;
	/// <summary>
	/// Incremented every update, and the attach check fires only on the update where it equals 4;
	/// the starting value of 1000 is already past that.
	/// </summary>
	public int shouldAttachWhenNotDragging = 1000;
	public void attachStuff() {
		foreach(Item i in Item.allItems) {
			if(GameObjectTools.onScreen(i.gameObject)) {
				if(i!=item&&i.hasProperty("Composite")) {
					ItemPropertyComposite ipc = (ItemPropertyComposite)i.getProperty("Composite");
					// Joins when the composite's edge distance is under 1, or, while this anchor
					// is being dragged, when its run distance is under 1.
					if(ipc.edgeDistanceTo(item)<1f||(item.dragging&&ipc.runDistanceTo(item)<1f)) {
						attach(i);
					}
				}
			}
		}
	}
	public override void update() {
		base.update();
		shouldAttachWhenNotDragging++;
		if(shouldAttachWhenNotDragging==4) {
			if(Item.currentDragging==null) {
				attachStuff();
			}
		}
		if(item.isReallyDragging()){
			securing = true;
			Block closestBlock = null;
			float distance = 0;
			foreach(GameObject block in BlockMap.current.allBlocks) {
				// A null closestBlock takes the first block, so the starting distance of 0 never
				// blocks a match. If the map has no blocks, closestBlock stays null and nothing is
				// near enough to hold the anchor.
				if(Vector3.Distance(block.transform.position,item.transform.position)<distance||closestBlock==null) {
					closestBlock = block.GetComponent("Block") as Block;
					distance = Vector3.Distance(block.transform.position,item.transform.position);
				}
			}
			// With no block at all, the offset is made huge so the anchor comes out non-kinematic.
			Vector3 diff = closestBlock != null ? closestBlock.transform.position-item.transform.position : Vector3.one * float.MaxValue;
			// Takes the larger of the x and y offsets, which makes a square test; an offset of
			// (1.2, -1.4) gives 1.4, within 1.5, so the anchor holds.
			float onAxisDistance = Mathf.Max(Mathf.Abs (diff.x),Mathf.Abs (diff.y));
			if(onAxisDistance>1.5f) {
				item.definition.kinematic = false;
			}
			else {
				item.definition.kinematic = true;
			}
		}
		else {
			// securing is true only if the previous update was dragging, so attachStuff runs once,
			// on the update the drag ends.
			if(securing) {
				attachStuff();
			}
			securing = false;
		}
	}
	public override bool handleRightClick() {
		if(item.hasProperty("Joint")) {
			ItemPropertyJoint ipj = item.getProperty("Joint") as ItemPropertyJoint;
			foreach(JointInformation ji in ipj.joints) {
				GameObject.Destroy(ji.joint);
			}
			item.removeProperty(ipj);
			Particles.spawnOnce("AnchorAttach",item.gameObject);
		}
		// Cleared whether or not joints existed, so a right click always frees the anchor.
		item.definition.kinematic = false;
		return true;
	}
	public void attach(Item i) {
		ItemPropertyJoint ipj = item.getJointProperty();
		// Skips an item this anchor is already joined with, so repeated attach passes do not stack
		// joints.
		if(ipj.joinsWith(i)) {
			return;
		}
		JointConfiguration jc = JointConfiguration.create(item);

		jc.lockMotion();
		jc.connect(i);
		jc.motor(1000000,200,10);
		
		jc.construct();
		ipj.addJoint(jc);
		// Particles and sound are skipped while the camera is fading.
		if(!CameraControl.current.isFading()) {
			Particles.spawnOnce("AnchorAttach",item.gameObject);
			Audio.playSound("anchorpoint_attach",item.gameObject);
		}
	}
	/// <summary>
	/// True for any property, so ignorePhysics is true against every item that has at least one
	/// property.
	/// </summary>
	public override bool ignorePhysicsProperty(ItemProperty other) {
		return true;
	}
}
