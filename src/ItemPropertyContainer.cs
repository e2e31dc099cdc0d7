/*
 * Models a liquid container whose fill level, kept between 0 and 1 in steps of 0.1, is raised by
 * rain, refilled with sea water when submerged outside the inventory, and drained as falling water
 * drops while the item is tilted upside down. The fill level and contents label feed the displayed
 * name and decide what drinking from it does to the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPropertyContainer : ItemProperty {
	
	public float amount;
	public float extraAngle;
	public string contents = string.Empty;
	
	public ItemPropertyContainer() {
	}
	public override void added() {
		extraAngle = 160;
	}
	public override void handleRainDrop() {
		// if not pointing down, catch rain
		Vector3 ea = item.transform.eulerAngles;
		// An euler z between 145 and 225 degrees counts as upside down, so only an upright
		// container collects rain.
		if( !( Mathf.Abs( ea.z ) > 145 && Mathf.Abs( item.transform.eulerAngles.z ) < 225 ) ) {
			// Below 0.05 the container counts as empty, so new rain replaces whatever label it
			// held before.
			if( amount < 0.05f ) {
				contents = "Fresh Water";
			}
			amount += 0.1f;
		}
	}
	public override void update() {
		// Rain can push the amount past 1, so it is clamped here before anything else reads it.
		if( amount > 1 ) { amount = 1; }
		bool inWater = WaterController.current.levelFor( item.transform.position.x ) > item.transform.position.y;
		
		if( !item.inInventory() ) {
			if( inWater ) { contents = "Sea Water"; amount = 1; }
		}

		if( !inWater && amount > 0 ) {
			Vector3 ea = item.transform.eulerAngles;
			// Each update spent upside down, out of water and with no modification screen open
			// spawns one water item a unit below and removes 0.1, so a full container empties in
			// about ten updates.
			if( Mathf.Abs( ea.z ) > 145 && Mathf.Abs( ea.z ) < 225 && ModificationScreen.current == null ) {
				Item newItem = Item.CreateItem( "water", item.transform.position.x + UnityEngine.Random.Range( 0.0f, .2f ), item.transform.position.y - 1 );
				newItem.rigidbody.velocity = Vector3.zero;
				amount -= 0.1f;
			}
		}
		
		// also do stuff when dragging with mouse
		if( item.isReallyDragging() ) {
			if( !item.rigidbody.isKinematic ) item.rigidbody.angularVelocity = Vector3.zero;
			
			float mwheel = Input.GetAxis("Mouse ScrollWheel");
			if( Mathf.Abs( mwheel ) > 0.05f ) {
			}
		}
	}
	/// <summary>
	/// For example, 0.9 gives "Full Bottle Containing Fresh Water", 0.5 gives "Bottle Containing
	/// Sea Water" and 0.005 gives "Empty Bottle".
	/// </summary>
	public override string modifyName( string name ) {
		string modName = name;
		if( amount > 0.8f ) {
			modName = "Full " + modName;
		}
		else if( amount < 0.01f ) {
			modName =  "Empty " + modName;
		}
		if( amount >= 0.01f ) {
			modName += " Containing " + contents;
		}
		return modName;
	}
	public override List<EditorCombineInformation> editorCombines( Item i ) {
		if( i.hasProperty( "Player" ) ) {
			// Drinking is offered only to the player and is aimed at the neck joint.
			EditorCombineInformation eci = editorCombineInformation( i, GameObject.Find( "C:Jnt_Neck" ), "Drink" );
			return editorCombineInformationList( eci );
		}
		return null;
	}
	public override void editorCombine( Item i, GameObject gobj ) {
		// Each drink uses 0.1; fresh water removes a full thirst capacity, and any other contents
		// make the player sick with 10 damage.
		if( amount > 0.1f ) {
			Audio.playSound( "player_drink_**", item.gameObject );
			
			amount -= 0.1f;
			if( amount < 0 ) amount = 0;

			if( contents == "Fresh Water" ) {
				Player.current.thirst.thirst -= Player.current.thirst.capacity;
			}
			else {
				Player.current.item.damage( new ItemPropertyDamageSick(), 10 );
			}
		}
	}
}
