/*
 * Every tenth random tick it burns the player with severity 10 if the player's collider lies
 * within a sphere of radius 1 around this item.
 */
using UnityEngine;

public class ItemPropertyHeat : ItemProperty {
	
	public float temperature = 20;
	
	public ItemPropertyHeat() {
	}
	
	public override void update() {
		if( randTicks % 10 != 0 ) return;
		Collider[] hitColliders = Physics.OverlapSphere( item.transform.position, 1f );
		int i = 0;
		while (i < hitColliders.Length) {
			// The item's own collider is skipped, and only objects that have an Item component can
			// be damaged.
			if( hitColliders[i].gameObject != item.gameObject ) {
				GameObject hit = hitColliders[i].gameObject;
				if( hit.GetComponent( "Item" ) != null ) {
					Item victim = hit.GetComponent( "Item" ) as Item;
					if( victim.hasProperty( "Player" ) ) {
						ItemPropertyDamageBurned idb = new ItemPropertyDamageBurned();
						idb.severity = 10f;
						victim.damage( idb );
					}
				}
			}
			i++;
		}		
	}
}
