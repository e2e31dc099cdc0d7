/*
 * Keeps the player hanging on a chain of rope links, sliding the grip between the current link and
 * its neighbour as the climb progress goes up or down. Holding W or S moves the progress, and
 * passing ±1 moves the grip to the next or previous link. A and D swing the current link. Tapping
 * W after 20 ticks jumps off, and tapping S lets go; both clear the player's hanging property.
 */
using UnityEngine;

public class ItemPropertyHanging : ItemProperty {
	 
	public GameObject obj;
	public Item hangingItem;
	public float climbProgress;
	
	public ItemPropertyHanging() {
	}
	
	public override string[] exceptFields() {
		// The two object references are added to the base list of excepted fields.
		return ArrayTools.concat<string>( base.exceptFields(), new string[]{ "hangingItem", "obj" } );
	}
	
	public override void update() {
		item.transform.position = obj.transform.position;
		item.rigidbody.velocity = Vector3.zero;

		// climbingnode pivots around 0, 0:
		GameObject climbingNode = GameObject.Find( "climbingnode" );
		
		Vector3 grip = hangingItem.transform.position;
		if( climbProgress > 0 ) {
			if( nextHangingItem( hangingItem ) != null ) {
				// A progress of 0.5 puts the grip halfway between the current link and the next
				// one.
				grip = Vector3.Lerp( grip, nextHangingItem( hangingItem ).transform.position, climbProgress );
			}
		}
		else if( climbProgress < 0 ) {
			if( lastHangingItem( hangingItem ) != null ) {
				grip = Vector3.Lerp( grip, lastHangingItem( hangingItem ).transform.position, -climbProgress );
			}
		}
		if( hangingItem != null )
		{
			if( UnityEngine.Input.GetKey( KeyCode.A ) ) {
				hangingItem.rigidbody.AddForce( Vector3.left * 100 );
				Player.current.direction = -1;
			}
			else if( UnityEngine.Input.GetKey( KeyCode.D ) ) {
				hangingItem.rigidbody.AddForce( Vector3.right * 100 );
				Player.current.direction = 1;
			}
		}


		item.transform.position = grip;
		// The grip is mirrored away from the climbing node, and the offset eases in over the first
		// 10 ticks: with the grip at (0,5) and the node at (0,4), tick 5 gives (0,5.5).
		// Vector3.Lerp clamps beyond that.
		Vector3 unskewedPosition = grip + (grip - climbingNode.transform.position);
		item.transform.position = Vector3.Lerp( grip, unskewedPosition, ticks / 10.0f );
		if( Player.current.gameObject == item.gameObject ) {
			updatePlayerMovement();
		}
	}
	
	public void updatePlayerMovement() {
		Player.current.state = Player.stateHanging;
		if( KeyboardTools.buttonDown( KeyCode.W ) ) {
			Player.current.playerAnimation.climbRopeSpeed = 1.0f;
			// At 0.05 per update, holding W moves up one link after about 21 updates, and progress
			// then starts again at 0.
			climbProgress += 0.05f;
			if( climbProgress > 1 ) {
				// move up a rope
				climbProgress = 0;
				if( nextHangingItem( hangingItem ) != null ) {
					hangingItem = nextHangingItem( hangingItem );
				}
			}
		}
		else if( KeyboardTools.buttonDown( KeyCode.S ) ) {
			climbProgress -= 0.05f;
			Player.current.playerAnimation.climbRopeSpeed = -1.0f;
			if( climbProgress < -1 ) {
				// move down a rope
				climbProgress = 0;
				if( lastHangingItem( hangingItem ) != null ) {
					hangingItem = lastHangingItem( hangingItem );
				}
			}
		}
		else {
			Player.current.playerAnimation.climbRopeSpeed = 0.0f;
		}
		// The 20-tick wait keeps the W press that started the hang from making the player jump
		// straight off.
		if( ticks > 20 && KeyboardTools.buttonHitting( KeyCode.W ) ) {
			Player.current.doJump( 20 );
			release();
		}
		if( KeyboardTools.buttonHitting( KeyCode.S ) ) {
			release();
		}
	}
	
	public void release() {
		Player.current.state = Player.stateNormal;
		if( Player.current.propertyHanging != null ) {
			// Flagging the property and nulling the player's reference ends the hanging state on
			// the next cleanup.
			Player.current.propertyHanging._shouldRemove = true;
			Player.current.propertyHanging = null;
		}
	}
	
	public Item nextHangingItem(Item i) {
		// Climbing up follows the rope's lastLink, and climbing down below follows nextLink.
		ItemPropertyRope ir = i.getProperty( "Rope" ) as ItemPropertyRope;
		if( ir.lastLink != null ) {
			return ir.lastLink.item;
		}
		return null;
	}
	
	public Item lastHangingItem(Item i) {
		ItemPropertyRope ir = i.getProperty( "Rope" ) as ItemPropertyRope;
		if( ir.nextLink != null ) {
			return ir.nextLink.item;
		}
		return null;
	}
	
}
