/*
 * Lets flint light an unlit fuse, or set fire to a flammable item that can catch fire from a
 * source strength of 0.2. Each strike plays a sound and sparks, then either lights the fuse or
 * adds 0.5 to the target's fire.
 */
using UnityEngine;

public class ItemPropertyFlint : ItemProperty {
	
	public ItemPropertyFlint() {
	}
	
	public override void update() {
	}
	
	public override void editorClick() {
	}
	
	public override string simpleEditorCombines( Item i ) {
		if( i.hasProperty( "Fuse" ) ) {
			ItemPropertyFuse ipf = i.getProperty( "Fuse" ) as ItemPropertyFuse;
			if( !ipf.lit ) {
				return "Light Fuse";
			}
		}
		
		if( i.hasProperty( "Flammable" ) ) {
			Debug.Log( "starting flint: " + i.name );
			ItemPropertyFlammable ipfs = i.getProperty( "Flammable" ) as ItemPropertyFlammable;
			// This succeeds only when the target's catch-fire difficulty is 0.2 or less, so the
			// default difficulty of 1 refuses.
			if( ipfs.canCatchFire( 0.2f ) ) {
				return "Set Fire";
			}
		}
		return string.Empty;
	}
	public override void simpleEditorCombine( Item i ) {
		Audio.playSound( "flint_**", item.gameObject );
		for( int j = 0; j < 10; j++ ) {
			Particles.spawnOnce( "FlintStrike", item.gameObject );
		}
		if( i.hasProperty( "Fuse" ) ) {
			ItemPropertyFuse ipf = i.getProperty( "Fuse" ) as ItemPropertyFuse;
			if( !ipf.lit ) {
				ipf.light();
			}
			// Striking a fuse stops here, so the fuse item is not set on fire itself.
			return;
		}
		if( i.hasProperty( "OnFire" ) ) {
			ItemPropertyOnFire ifo = i.getProperty( "OnFire" ) as ItemPropertyOnFire;
			// Striking something already burning adds 0.5 to its fire instead of adding a second
			// fire property.
			ifo.amount += 0.5f;
		}
		else {
			ItemPropertyOnFire ifo = new ItemPropertyOnFire();
			ifo.amount = 0.5f;
			i.addProperty( ifo );
		}
	}
}
