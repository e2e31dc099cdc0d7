using System;
using UnityEngine;

public class ItemPropertyFlammable : ItemProperty {
	
	public float catchFireDifficulty = 1f;
	public float fireLife = 300;
	public bool destroyedByFire = true;
	
	public ItemPropertyFlammable() {
	}
	
	public override void added() {
	}
	public bool canCatchFire( float flammabilitySource ) {
		// Every check reads the item's own properties; flammabilitySource is only compared with
		// catchFireDifficulty.
		if( !item.hasProperty( "Flammable" ) ) { return false; }
		ItemPropertyDamageCharred ipdc = item.getProperty( "DamageCharred" ) as ItemPropertyDamageCharred;
		// Anything charred past 100 severity cannot burn again.
		if( ipdc != null && ipdc.severity > 100 ) { return false; }
		if( item.hasProperty( "Wetness" ) ) {
			ItemPropertyWetness wetness = item.getProperty( "Wetness" ) as ItemPropertyWetness;
			if( wetness.stopFire() ) {
				return false;
			}			
		}
		ItemPropertyFlammable ipfs = item.getProperty( "Flammable" ) as ItemPropertyFlammable;
		// if source flammability isn't flammable enough, doesn't catch fire
		if( ipfs.catchFireDifficulty > flammabilitySource ) { return false; }
		// otherwise: yay! start fire!
		return true;
	}
	public override string simpleEditorCombines( Item i ) {
		if( i.hasProperty( "Fireplace" ) ) {
			return "Light";
		}
		return string.Empty;
	}
	public override void update() {
		base.update();
	}
	public override void simpleEditorCombine( Item i ) {
		if( i.hasProperty( "Fireplace" ) ) {
			CraftingScreen.current.removeItem( item );
			item.gameObject.transform.parent = i.gameObject.transform;
			// find a gamobject inside fireplace
			GameObject[] fireNodes = GameObjectTools.getChildrenNameContains( i.gameObject, "firepoint" );
			// Random.Range with ints excludes its upper bound, so any firepoint may be chosen.
			Vector3 spot = fireNodes[UnityEngine.Random.Range( 0, fireNodes.Length )].transform.position;
			// This is cleared before the fire starts so the burning item sits in the fireplace
			// without colliding.
			item.definition.colliderEnabled = false;
			// start on fire, do not collide with things
			ItemPropertyOnFire fireEffect = new ItemPropertyOnFire();
			fireEffect.amount = 1.0f;
			item.addProperty( fireEffect );
			
			item.gameObject.transform.position = spot;
		}
	}
}
