/*
 * At random moments it grows a child item, such as fruit, on a free "slot" child of this item.
 * First it checks that some slot is free, then it picks random slots until it finds one. The child
 * loses its rigidbody, is shrunk and parented to this item, and the cached access for both objects
 * is reset.
 */
using System;
using UnityEngine;

public class ItemPropertyGrowChildren : ItemProperty {

	public string[] childrenTypes = new string[]{};
	
	public ItemPropertyGrowChildren() {
	}
	
	public override void update() {
		// On average once every 50 updates at time scale 1; a larger time scale shrinks the range
		// and makes growth more frequent.
		if( UnityEngine.Random.Range( 0, (int)(50 / Time.timeScale) ) == 2 ) {
			
			GameObject[] slots = GameObjectTools.getChildrenNameContains( item.gameObject, "slot" );
			GameObject freeSlot = null;
			
			// This pass only checks that at least one slot is free, so the random search below is
			// sure to end.
			for( int i = 0; i <= slots.Length; i ++ ) {
				if( i == slots.Length ) { return; } // tree is completely grown
				if( !hasChildAtPosition( slots[i] ) ) { break; }
			}
			while( true ) {
				freeSlot = slots[UnityEngine.Random.Range( 0, slots.Length )];
				if( !hasChildAtPosition( freeSlot ) ) { break; }
			}
			Item fruit = Item.CreateItem( childrenTypes[0], freeSlot.transform.position.x, freeSlot.transform.position.y );
			UnityEngine.GameObject.Destroy( fruit.rigidbody );
			fruit.transform.position = freeSlot.transform.position;
			fruit.transform.localScale = Vector3.one * 0.05f;
			fruit.definition.zdepth = fruit.transform.position.z;
			
			fruit.gameObject.transform.parent = item.transform;
			
			CachedAccess.reset( fruit.gameObject );
			CachedAccess.reset( item.gameObject );
		}
	}
	
	public bool hasChildAtPosition( GameObject go ) {
		GameObject[] children = GameObjectTools.getChildren( item.gameObject );
		// A node whose name has no "slot" counts as taken, so it is never used.
		if( go.name.IndexOf( "slot" ) == -1 ) {
			return true;
		}
		for( int i = 0; i < children.Length; i ++ ) {
			// A slot is taken when a child whose name is in childrenTypes lies within 0.01 of it.
			if( Tools.arrayContains( childrenTypes, children[i].name ) && Vector3.Distance( go.transform.position, children[i].transform.position ) < 0.01f ) {
				return true;
			}
		}
		return false;
	}
}
