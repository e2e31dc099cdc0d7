/*
 * Makes an item edible by the player, who can eat it through the crafting combine. Heat raises a
 * cooked level that changes the name. Eating plays one of three sounds, resets hunger by its full
 * capacity, destroys the item and can leave a remains item on the crafting screen.
 */
using System;
using UnityEngine;

public class ItemPropertyEdible : ItemProperty {
	
	public string[] objects;
	public int heal;
	public float cooked; // 0 - 1
	public string remains = string.Empty; // item type is left behind when eating
	
	public ItemPropertyEdible() {
	}
	
	public override void added() {
	}
	public override void removed() {
	}
	public override void update() {
		if( cooked > 0 ) {
		}
	}
	public override void applyHeat( float severity ) {
		// A severity of 300 adds 0.3, which is enough for the "Cooked" prefix, since that needs
		// more than 0.2.
		cooked += severity/1000.0f;
		cooked = Mathf.Clamp( cooked, 0, 1 );
	}
	public override string simpleEditorCombines( Item i ) {
		// can this thing be eaten by this item?
		if( i.hasProperty( "Player" ) ) {
			GameObject localNeck = GameObject.Find( "C:Jnt_Neck" );
			// The neck joint becomes the combine target, so eating is aimed at the player's mouth.
			simpleEditorCombineTarget = localNeck;
			return "Eat";
		}
		return string.Empty;
	}
	public override void simpleEditorCombine( Item i ) {
		if( i.hasProperty( "Player" ) ) {
			
			// The first roll gives the banana sound 10% of the time; a second roll splits the rest
			// evenly, so each of the other two sounds plays about 45% of the time.
			if( UnityEngine.Random.Range( 0, 100 ) < 10 ) {
				Audio.playSound( "player_bananaeat_**", item.gameObject );
			}
			else if( UnityEngine.Random.Range( 0, 100 ) < 50 ) {
				Audio.playSound( "player_eat_closed_**", item.gameObject );
			}
			else {
				Audio.playSound( "player_eat_open_**", item.gameObject );
			}
			
			Player.current.hunger.hunger -= Player.current.hunger.capacity;
			
			item.destroy();
			
			if( remains != string.Empty ) {
				// The leftover item is placed 0.2 to the right of the eaten item and put on the
				// crafting screen.
				Item newItem = Item.CreateItem( remains, 0, 0 );
				newItem.transform.position = item.transform.position + Vector3.right * 0.2f;
				CraftingScreen.current.addItem( newItem, false );
			}
		}
	}
	public override string modifyName( string name ) {
		if( cooked > 0.2f ) {
			return "Cooked " + name;
		}
		return name;
	}
}
