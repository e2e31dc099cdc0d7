/*
 * overrideAnim returns fire when runProgress is zero and the player is using an item, aim when
 * runProgress is zero otherwise, and an empty string when runProgress is not zero.
 */
using UnityEngine;
public class ItemPropertyAnimation : ItemProperty {
	public string overrideAnim() {
		if(Player.current.runProgress==0) {
			if(Player.current.state==Player.stateUsingItem) {
				return "fire";
			}
			return "aim";
		}
		return string.Empty;
	}
}
