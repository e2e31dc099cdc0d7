using UnityEngine;

/// <summary>
/// Swings open when the player is within 5 units, or toggles on click, and animates through
/// openProgress in 0..1.
/// </summary>
public class ItemPropertyDoor : ItemProperty {

	public float openProgress;
	public bool openFromClick;
	public int openDirection = -1;
	public ItemPropertyDoor() {
	}
	
	public override void update() {
		
		if( shouldBeOpen() ) {
			// A step of 0.05 per frame takes 20 frames to open or close fully.
			openProgress += 0.05f;
		}
		else {
			openProgress -= 0.05f;
		}
		openProgress = Mathf.Clamp( openProgress, 0, 1 );
		
		// if closed, we can update openDirection, otherwise we keep the
		// current openDirection, so we only swing one way then the other.
		if( openProgress == 0 ) {
			openDirection = Player.current.transform.position.x > item.transform.position.x ? -1 : 1;
		}
		string openAnimationName = "open-right";
		if( openDirection == -1 ) {
			openAnimationName = "open-left";
		}
		// Setting the animation time directly plays it as a scrubbed pose instead of a timed clip.
		item.gameObject.animation[openAnimationName].time = openProgress;
		item.gameObject.animation.Play( openAnimationName );
		
		if( item.MouseOver(true) && MouseTools.mouseClicking(0) ) { // when clicked
			openFromClick = !openFromClick;
		}
	}

	public bool shouldBeOpen() {
		
		if( item.inInventory() ) return false;
		if( CraftingScreen.containsItem( item ) ) return false;
		// A door that is no longer kinematic has fallen, and stays shut.
		if( !item.definition.kinematic ) { // closes when it falls down
			return false; 
		}
		
		if( item.distanceToPlayer() < 5 ) {
			return true;
		}
		
		return openFromClick;
	}
}
