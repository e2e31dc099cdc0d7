/*
 * Gives an item a fuse that, once lit, counts ticks while no crafting screen is open and sets off
 * the item's explosive after 500 of them, or sooner if the lit item lands.
 */
using UnityEngine;

public class ItemPropertyFuse : ItemProperty {
	
	public bool lit;
	public int litTicks;
	
	public ItemPropertyFuse() {
	}
	
	public override void update() {
		if( lit ) {
			if( CraftingScreen.current == null ) { // in crafting screen, thing's frozen
				// The counter pauses while a crafting screen is open.
				litTicks ++;
			}
			if( litTicks > 500 ) {
				trigger();
			}
		}
	}
	
	public void trigger() {
		if( item.hasProperty( "Explosive" ) ) {
			ItemPropertyExplosive explosion = item.getProperty( "Explosive" ) as ItemPropertyExplosive;
			explosion.explode();
		}
	}
	
	/// <summary>
	/// A lit fuse goes off when the item lands, whatever its tick count.
	/// </summary>
	public override void landed() {
		if( lit ) {
			trigger();
		}
		base.landed();
	}
	
	public void light() {
		if( lit ) { return; }
		// The spark effect is attached to the item's "sparknode" child.
		Particles.create( "FuseLit", item.gameObject.transform.Find("sparknode").gameObject );
		lit = true;
	}
}
