/*
 * Offers crafting when the items on the crafting screen match a recipe for this item's tool. The
 * recipe is found again on every update and is cleared while no crafting screen is open. Crafting
 * removes the recipe's input items and places its outputs next to the player, adding them to the
 * crafting screen.
 */
using UnityEngine;


public class ItemPropertyCrafting : ItemProperty {
	
	public Recipe currentRecipe;
	public string tool;
	
	public ItemPropertyCrafting() {
		
	}
	
	public override void update() {
		
		// Clearing first means a recipe that no longer matches is never left over from an earlier
		// update.
		currentRecipe = null;
		if( CraftingScreen.current != null ) {
			var inventoryItems = CraftingScreen.current.items;
			Recipe detectedRecipe = Recipe.detectRecipes( inventoryItems, tool );
			if( detectedRecipe != null ) {
				currentRecipe = detectedRecipe;
			}
		}
	}

	public override string simpleEditorCombines( Item i ) {
		// "Craft" appears only on the recipe's first applied item, so there is just one place to
		// trigger it.
		if( currentRecipe != null && currentRecipe.appliedItems[0] == i ) {
			return "Craft";
		}
		return string.Empty;
	}
	public override void simpleEditorCombine( Item i ) {
		if( currentRecipe != null ) {
			// destroy everything in the crafting screen that the recipe uses,
			// then build the outputs and add them to the crafting screen.
			
			if( currentRecipe.sound != string.Empty ) {
				Audio.playSound( currentRecipe.sound, i.gameObject );
			}
			
			foreach( Item applied in currentRecipe.appliedItems ) {
				applied._shouldRemove = true;
				CraftingScreen.current.removeItem( applied );
			}
			
			// The outputs are stacked 0.2 apart around the starting point; with 3 outputs the
			// offsets are +0.2, 0 and -0.2.
			Vector3 offset = Vector3.up * 0.1f * (currentRecipe.outputs.Length-1);
			foreach( string o in currentRecipe.outputs ) {
				Item newItem = Item.CreateItem( o, 0, 0 );
				newItem.transform.position = Player.current.transform.position + Vector3.right * 2;
				newItem.transform.position += offset;
				offset += Vector3.down * 0.2f;
				CraftingScreen.probablyGoingToCrash = true;
				CraftingScreen.current.addItem( newItem, false );
			}
		}
		
		base.simpleEditorCombine( i );
	}
}
