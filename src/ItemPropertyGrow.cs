/*
 * Grows a plant from a small size to full size over 1000 progress steps while it is outside the
 * inventory and no crafting screen is open. Its scale follows the progress, and a box collider is
 * added if it has none.
 */
using UnityEngine;

public class ItemPropertyGrow : ItemProperty {
	
	public int growProgress;
	
	public ItemPropertyGrow() {
	}
	
	public override void update() {
		
		Color young = new Color32( 38, 255, 92, 255 );
		Color old = new Color32( 90, 36, 3, 255 );
		Color interpolation = Color.Lerp( young, old, growProgress/ 1000.0f );
		if( CraftingScreen.current != null || item.inInventory() ) { return; }
		
		// The cast truncates, so a time scale of 2 adds 2 per update and any scale below 1 adds
		// nothing.
		growProgress += (int)(1 * Time.timeScale);
		if( growProgress > 1000 ) { growProgress = 1000; }
		if( randTicks % 50 == 0 || ticks < 20 ) {
			// The scale runs from 0.05 to 1.05 and is refreshed only during the first 20 ticks or
			// on every 50th random tick.
			item.definition.scale = Vector3.one * (growProgress/1000.0f+0.05f);
		}
		if( item.collider == null ) {
			item.gameObject.AddComponent( "BoxCollider" );
		}
	}
}
