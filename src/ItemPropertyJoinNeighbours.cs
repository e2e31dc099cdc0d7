/*
 * On the first tick, and only once, it joins this item with locked joints to every other item with
 * the same property within 1.05 units. It then makes the item kinematic if the level's block map
 * has anything in the 3×3 cells around it, and non-kinematic if not.
 */
using UnityEngine;

public class ItemPropertyJoinNeighbours : ItemProperty {
	
	public bool jointsCreated;
	
	public ItemPropertyJoinNeighbours() {
	}
	
	public override void update() {
		if( ticks == 1 && jointsCreated == false ) {
			jointsCreated = true;
			foreach( Item i in Item.allItems ) {
				if( !i.hasProperty( "JoinNeighbours" ) ) continue;
				if( i == item ) continue;
				// The 1.05 limit joins items that sit one unit apart, with a little tolerance.
				if( Vector3.Distance( i.gameObject.transform.position, item.gameObject.transform.position ) <= 1.05f ) {
					var prop = item.getJointProperty();
					var c = JointConfiguration.create( item );
					c.lockMotion();
					c.connect( i );
					c.construct();
					prop.addJoint( c );
				}
			}
			var xpos = item.transform.position.x;
			var ypos = item.transform.position.y;
			var kinematic = false;
			// An item at (4,7) checks x from 3 to 5 and y from 6 to 8.
			for( int x = -1; x <= 1; x ++ ) {
				for( int y = -1; y <= 1; y ++ ) {
					if( Level.current.blockMap.anythingAtWorldSpace( xpos + x, ypos + y ) ) {
						kinematic = true;
					}
				}
			}
			item.definition.kinematic = kinematic;
		}
	}
	
	public override void added() {
	}
}
