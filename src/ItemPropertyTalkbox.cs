/*
 * Shows the item's text in a display that is created on the first update and refreshed on each
 * update after that. The display is hidden while the crafting screen is open and destroyed when
 * the property is removed.
 */
using UnityEngine;

public class ItemPropertyTalkbox : ItemProperty {
	public string text;
	
	public ItemDisplay display;
	
	public ItemPropertyTalkbox() {
		
	}
	
	public override string[] exceptFields() {
		return ArrayTools.concat(base.exceptFields(), new string[]{"display"});
	}
	
	public override void update() {
		if (display == null) {
			display = createTextDisplay();
		}
		updateTextDisplay(display, text);
		if (CraftingScreen.current != null) {
			display.hide();
		} else {
			display.show();
		}
	}
	
	public override void removed() {
		display.destroy();
	}
}
