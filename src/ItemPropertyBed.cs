/*
 * Starts fast-forwarding when the bed is clicked. This happens only while no modification screen
 * is open, lastStandingOnGround is not above zero and the bed is kinematic.
 */
using UnityEngine;
public class ItemPropertyBed : ItemProperty {
	public override void update() {
		if(canSleep()&&item.MouseOver(true)&&MouseTools.mouseDownForDragging(0)) {
			Player.current.fastForwarding = true;
		}
	}
	public bool canSleep() {
		if(ModificationScreen.current!=null) {
			return false;
		}
		if(Player.current.lastStandingOnGround>0) {
			return false;
		}
		return item.definition.kinematic;
	}
}
