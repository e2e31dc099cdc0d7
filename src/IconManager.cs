/*
 * Shows a HUD row of status icons for the player's current item. IconDisplay groups one icon, an
 * empty bar with a fill drawn over it, a name label and a blinking exclamation, all placed
 * relative to its x and y. On every tick, IconManager.update creates a display for each property
 * that wants an icon and has none, refreshes progress and exclamation state on existing displays,
 * and lays them out from right to left. It then destroys displays whose property stopped showing
 * or left the item. ItemProperty.display links each property to its display and is cleared on
 * removal, so a later tick can create a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconDisplay {

	public UI displayObject;
	public UI progressBar;
	public UI progressBarOnTop;
	public UI nameDisplay;
	public UI exclamation;
	public string name;
	public ItemProperty property;
	public ItemPropertyDamage itemPropertyDamage;
	public int ticks = 0;
	public bool _exclamation = false;

	public float x = 15.5f;
	public float y = 0.5f;

	public bool visible = true;
	public float progressSize = 1f;
	/// <summary>
	/// Destroys every part; the object must not be updated afterwards.
	/// </summary>
	public void destroy(){
		displayObject.destroy ();
		progressBar.destroy ();
		progressBarOnTop.destroy ();
		nameDisplay.destroy ();
		exclamation.destroy ();
	}
	/// <summary>
	/// Must be called after name is set, since the label text is taken from it here.
	/// </summary>
	public void init(){
		displayObject = UI.create ();
		displayObject.setTexture ("icons/baseicons");
		displayObject.setUVs (0f, 0f, 0.1f, 0.1f);
		displayObject.x = 15.5f;
		displayObject.y = 0.5f;

		progressBar = UI.create ();
		progressBar.setTexture ("gui/bar-empty");
		progressBar.x = 13.5f;
		progressBar.y = 0.5f;
		progressBar.width = progressSize;
		progressBar.height = progressSize / 2f;
	
		progressBarOnTop = UI.create ();
		progressBarOnTop.setTexture ("gui/bar-full");
		progressBarOnTop.x = 13.5f;
		progressBarOnTop.y = 0.5f;
		progressBarOnTop.height = progressSize / 2f;
		progressBarOnTop.width = 0f;
		progressBarOnTop.update();

		nameDisplay = UI.create ();
		nameDisplay.textSize = 0.35f;
		nameDisplay.setText (name);
		nameDisplay.x = 14.5f;
		nameDisplay.y = 1f;

		exclamation = UI.create();
		exclamation.setTexture("icons/iconexclamation");
		exclamation.setTile (0, 0, 2, 1);
		exclamation.x = 13.5f;
		exclamation.y = 0.5f;
		exclamation.width = 0.5f;
		exclamation.height = 0.5f;
		UI.linkGroup (displayObject, new UI[]{progressBar, progressBarOnTop, nameDisplay, exclamation});
	}

	public bool shouldDisplayExclamation(){
		return _exclamation;
	}
	public void update(){

		displayObject.x = x - 0.75f;
		displayObject.y = y - 0.2f;

		displayObject.width = 0.65f;
		displayObject.height = 0.65f;

		progressBar.x = x;
		progressBar.y = y - 0.2f;
		// Fill width is prog times progressSize and its x moves left by (1 - prog) * progressSize
		// / 2. With size 1 and prog 0.5, the fill is 0.5 wide and sits 0.25 left of the bar.
		progressBarOnTop.x = progressBar.x - (1f - prog) * (this.progressSize / 2f);
		progressBarOnTop.y = progressBar.y;

		nameDisplay.x = x - 0.1f;
		nameDisplay.y = y + 0.05f;

		if(shouldDisplayExclamation()){

		exclamation.x = x - 0.6f;
		exclamation.y = y - 0.2f;
			// Blinks on a 20-tick cycle: tile 1 for ticks 0 to 9, tile 0 for ticks 10 to 19.
			exclamation.setTile((this.ticks % 20 >= 10) ? 0 : 1, 0);
		} else {
			// Hidden by moving it off screen, because the visible flag below is not applied to the
			// exclamation.
			exclamation.x = 10000;
		}
		if(nameDisplay.text.Contains("\n")){
			nameDisplay.y += 0.15f;
		}

		displayObject.visible = visible;
		progressBar.visible = visible;
		progressBarOnTop.visible = visible;
		nameDisplay.visible = visible;

		ticks ++;
	}
	float prog = 0f;
	/// <summary>
	/// Clamped to 0 to 1, so 1.3 fills the whole bar and -0.2 leaves it empty.
	/// </summary>
	public void setProgress(float _prog){
		prog = _prog;
		if(prog < 0f){
			prog = 0f;
		}
		if(prog > 1f){
			prog = 1f;
		}
		progressBarOnTop.width = prog * this.progressSize;
		progressBarOnTop.x = x - (1f - prog) * (this.progressSize / 2f);
	}

}

public class IconManager {

	public static IconManager current;
	public IconManager(){
		current = this;
	}

	public List<IconDisplay> icons = new List<IconDisplay>();

	public int ticks = 0;

	public void update(){
		ticks ++;
		if(MainMenu.inMainMenu){
			return;
		}
		bool DEBUG = false;
		string dString = "";


		// Player.current.item must be non-null here. A newly created display gets its first
		// progress value on the next tick.
		foreach(ItemProperty ip in Player.current.item.properties){
			dString += ":::" + ip.iconName() + "," + ip.showIcon() + "," + ip.iconSlot() + "," + ip.iconProgress();
			if(ip.showIcon()){
				if(ip.display == null){
					IconDisplay newDisplay = new IconDisplay();
					newDisplay.name = ip.iconName();
					newDisplay.init();
					newDisplay.property = ip;

					icons.Add(newDisplay);
					ip.display = newDisplay;
				} else {
					ip.display.setProgress(ip.iconProgress());
					// Damage properties show the exclamation only above 50 player damage;
					// total-damage properties always show it.
					if(ip is ItemPropertyDamage && Player.current.getDamage() > 50f){
						ip.display._exclamation = true;
					} else if(ip is ItemPropertyDamageTotal){
						ip.display._exclamation = true;
					} else {
						ip.display._exclamation = false;
					}
				}
			}
		}
		if(DEBUG){
			Debug.Log(dString);
		}

		// Icons start at x = 15.4, and each visible one pushes the next 1.6 further left, so the
		// second icon sits at 13.8.
		float offsetX = 0.6f;
		List<IconDisplay> removal = new List<IconDisplay>();
		dString = "";
		foreach(IconDisplay id in icons){
			if(DEBUG){
				dString += ":::" + id.property.iconName();
			}
			id.x = 16f - offsetX;
			if(MainMenu.inMainMenu || GameConfig.hideUI){
				id.x = 10000;
			}
			// Stale displays are still updated this tick and are removed after the loop, because
			// the list cannot change inside foreach.
			if(!id.property.showIcon() || !Player.current.item.hasSpecificProperty(id.property)){

				removal.Add(id);
			}
			if(id.visible){
				offsetX += 1.6f;
			}
			id.update();
			if(id.property != null){
				if(id.property.iconName().Length > 15){
					id.nameDisplay.textSize = 0.2f;
				}
				id.nameDisplay.setText(id.property.iconName());
				int slot = id.property.iconSlot();
				int tileX = slot % 10;
				// The icon sheet is a 10 by 10 grid, so slot 23 gives tile (3, 2) and UVs from
				// (0.3, 0.2) to (0.4, 0.3).
				int tileY = (slot - (slot%10)) / 10;

				id.displayObject.setUVs(0.1f * tileX, 0.1f * tileY, 0.1f* (tileX + 1), 0.1f*(tileY + 1));
			}

		}
		if(DEBUG){
			Debug.Log(dString);
		}
		foreach(IconDisplay id in removal){
			icons.Remove(id);
			id.destroy ();
			id.property.display = null;
		}
	}

}
