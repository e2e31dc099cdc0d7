/*
 * Blows up the item once it has been shot or has burned for more than 100 ticks. The explosion
 * pushes every other item away and upward, burns and ignites nearby items, destroys anchors within
 * a wider radius, and then flags this item for removal.
 */
using UnityEngine;

public class ItemPropertyExplosive : ItemProperty {

	public ItemPropertyExplosive() {
	}
	
	public override void update() {
		// this thing sets off nearby explosions
		if( item.hasProperty( "DamageShot" ) ) {
			explode();
		}
		if( item.hasProperty( "OnFire" ) ) {
			ItemPropertyOnFire ipof = item.getProperty( "OnFire" ) as ItemPropertyOnFire;
			if( ipof.ticks > 100 ) {
				explode();
			}
		}
	}
	
	public void explode() {
		// get all nearby items and boom them
		foreach( Item i in Tools.clone( Item.allItems ) ) {
			// avoid things that don't exist
			if( i == item ) continue;
			if( i == null || item == null ) continue;
			// Force falls off with the square root of distance: at distance 4 a normal item gets
			// mass × 500 / 2.
			float dist = Vector3.Distance( i.transform.position, item.transform.position );
			// Adding Vector3.up to the normalized direction lifts every pushed item as well as
			// pushing it away.
			Vector3 dir = (i.transform.position - item.transform.position).normalized + Vector3.up;
			float forceMult = 500;
			if( i.hasProperty( "AnimalBoar" ) ) {
				forceMult = 1500;
			}
			if( i.hasProperty( "Player" ) ) {
				forceMult = 100;
			}
			if( i.rigidbody != null ) {
				i.rigidbody.AddForce( dir * i.rigidbody.mass * forceMult / Mathf.Sqrt( dist ) );
			}
			ItemPropertyDamageBurned dc = new ItemPropertyDamageBurned();
			dc.severity = 300;
			if( dist < 3 ) {
				i.damage( dc );
			}
			// Anchors are torn out at up to 9 units, three times the burn radius.
			if( dist < 9 ) {
				if( i.hasProperty( "Anchor" ) ) {
					i.destroy();
				}
			}
			if( dist < 3 ) {
				if( i.hasProperty( "Flammable" ) ) {
					// Items held in the inventory are burned but are never set on fire.
					if( !Inventory.containsItem( i ) ) {
						if( !i.hasProperty( "OnFire" ) ) {
							i.addProperty( new ItemPropertyOnFire() );
						}
					}
				}
			}
		}
		
		Particles.spawnOnce( "Explosion", item.gameObject );
		
		item._shouldRemove = true; // there aren't kaboom and dead states. yet.
	}
}
