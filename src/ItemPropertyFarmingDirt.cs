/*
 * When a seed hits this dirt, the seed is flagged for removal and its plant is created at the
 * seed's position with a Grow property, so it starts growing.
 */
using UnityEngine;

public class ItemPropertyFarmingDirt : ItemProperty {
	
	public ItemPropertyFarmingDirt() {
	}
	
	public override void update() {
	}
		
	public override void handleHit( Item other ) {
		if( other.hasProperty( "Seed" ) ) {
			ItemPropertySeed ips = other.getProperty( "Seed" ) as ItemPropertySeed;
			other._shouldRemove = true;
			Item newPlant = Item.CreateItem( ips.plantName, other.transform.position.x, other.transform.position.y );
			newPlant.addProperty( new ItemPropertyGrow() );
		}
	}
}
