/*
 * Tracks how wet (positive) or dry (negative) an item is and turns that value into the tint of its
 * renderers. Rain drops and lying below the water level add wetness, which otherwise decays
 * slowly. getColor stacks layer darkening, charring, poison, cooking, the base color, the
 * mouse-over highlight and construction marking on top of the wetness color. update writes the
 * result to renderers when it changes, and also at intervals. Wetness also adds a Wet or Dry
 * prefix to names and drives a status icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPropertyWetness : ItemProperty {
	public float wetness;
	public float visibility;
	
	public Color oldColor;

	public bool setAlpha = true;
	
	public ItemPropertyWetness() {
	}
	
	public override void handleRainDrop() {
		if (!canMakeWet()) {
			return;
		}
		wetness += 0.1f;
	}
	
	public void reset() {
		wetness = 0f;
		visibility = 0f;
	}
	
	public bool canMakeWet() {
		return ModificationScreen.current == null
			&& !item.inInventory()
			&& !item.isReallyDragging()
			;
	}
	
	public override void update() {
		if (item.definition.metaObject) {
			return;
		}
		
		if (item.layerHelper.wrongLayer()) {
			return;
		}
		
		if (item.transform.parent != null) {
			return;
		}
		
		// Decay only lowers positive wetness, by 0.001 per update, so a full 1.0 takes 1000
		// updates to reach zero. Negative dryness is not restored here.
		if (wetness > 0) {
			wetness -= 0.001f;
		}
		
		if (wetness > 1) {
			wetness = 1;
		}
		if (wetness < -1) {
			wetness = -1;
		}
		
		// Clamping to -1..1 runs before the on-screen check, so off-screen items also stay in
		// range.
		if (!item.onScreen) {
			return;
		}
		
		// On every tenth random tick, an item that can get wet and sits below the water level at
		// its x gains 0.1.
		if (canMakeWet() && randTicks % 10 == 0 && item.transform.position.y < WaterController.current.levelFor(item.gameObject.transform.position.x)) {
			wetness += 0.1f;
		}
		
		// The player's own renderers are not tinted here.
		if (item.hasProperty("Player")) {
			return;
		}
		
		List<GameObject> gameObjects = GameObjectTools.getAllGameObjects(item.gameObject);
		
		Color c = getColor();
		
		
		
		// Renderers are rewritten when the color is no longer within 0.001 of the last written
		// color, while a construction screen is open, or on every 50th random tick.
		if (!Tools.colorsClose(c, oldColor, 0.001f) || ConstructionScreen.current != null || randTicks % 50 == 0) {
			foreach (GameObject gameObject in gameObjects) {
				if (gameObject == null) {
					continue;
				}
				
				oldColor = c;
				Renderer renderer = CachedAccess.getRenderer(gameObject);
				if (renderer != null) {
					Color wetRenderable = c;
					// Keeps each material's own alpha, so transparency survives the tint.
					if (renderer.material.HasProperty("_Color")) {
						wetRenderable.a = renderer.material.color.a;
					}
	
					renderer.material.color = wetRenderable;
				}
			}
		}
	}
	
	public Color getColor() {
		Color wetnessColor = getWetnessColor();
		
		if (!CraftingScreen.containsItem(item) && item.transform.parent == null) {
			// Each layer darkens by a quarter: layer 0 keeps full color and layer 2 keeps half.
			float changeAmount = 1f - (0.25f * item.definition.layer);
			wetnessColor.r *= changeAmount;
			wetnessColor.g *= changeAmount;
			wetnessColor.b *= changeAmount;
		}
	    
		if (item.hasProperty("DamageCharred")) {
			ItemPropertyDamageCharred damage = item.getProperty("DamageCharred") as ItemPropertyDamageCharred;
			// Charring darkens by up to 90%. For example, severity 50 gives x = 1 - 0.45 = 0.55.
			// The result is then held between 0.1 and 1.
			float x = (1f - (.9f * damage.severity / 100f));
			
			if (x > 1f) {
				x = 1f;
			}
			if (x < .1f) {
				x = .1f;
			}
			
			wetnessColor.r *= x;
			wetnessColor.g *= x;
			wetnessColor.b *= x;
		}
		
		if (item.hasProperty("Poisoned")) {
			wetnessColor = Color.Lerp(wetnessColor, new Color(34f / 255f, 177f / 255f, 76f / 255f, 1), .5f);
		}
		
		if (item.hasProperty("Edible")) {
			ItemPropertyEdible edible = (item.getProperty("Edible") as ItemPropertyEdible);
			Color red = new Color32(120, 25, 47, 255);

			// cooked is the blend factor toward dark red, and Color.Lerp clamps it to 0..1.
			wetnessColor = Color.Lerp(wetnessColor, red, edible.cooked);

		}
		
		// Multiplies component-wise by the definition's base color.
		wetnessColor = wetnessColor * item.definition.baseColor;
		
		if (item.mouseOverThisFrame || Input.GetKey(KeyCode.LeftAlt)) {
			if (!GameConfig.hideUI) {
				wetnessColor = Color.white;
			}
		}
		
		if (ConstructionScreen.current != null || CraftingScreen.current != null) {
			// While a construction or crafting screen is open, a flashing construction item is
			// painted fully green, and a kinematic or attached one is blended halfway to green.
			if (constructionMarkAsBlue()) {
				wetnessColor = Color.Lerp(wetnessColor, Color.green, 1f);
			} else if (constructionMarkAsGreen()) {
				wetnessColor = Color.Lerp(wetnessColor, Color.green, .5f);
			}
		}
		
		return wetnessColor;
	}
	
	public bool constructionMarkAsBlue() {
		if (ConstructionScreen.current == null) {
			return false;
		}
		
		ItemPropertyConstruction c = item.getProperty("Construction") as ItemPropertyConstruction;
		
		if (c == null) {
			return false;
		}
		
		if (c.shouldFlash()) {
			return true;
		} else {
			return false;
		}
		
	}
	
	/// <summary>
	/// Returns true only when a construction screen is open and the item has a Construction
	/// property, and then only if the item is kinematic or its construction joint is attached.
	/// </summary>
	public bool constructionMarkAsGreen() {
		
		
		
		if (ConstructionScreen.current == null) {
			return false;
		}
		
		ItemPropertyConstruction c = item.getProperty("Construction") as ItemPropertyConstruction;
		
		if (c == null) {
			return false;
		}
		
		
		if (item.definition.kinematic) {
			return true;
		}
		
		if (item.hasProperty("ConstructionJoint")) {
			ItemPropertyConstructionJoint c2 =  item.getProperty("ConstructionJoint") as ItemPropertyConstructionJoint;
			
			return c2.isAttached();
		}	
		
		return false;
	}
	
	public Color getWetnessColor() {
		if (wetness > 0f) {
			// Blends from white toward blue for wetness, or toward a sand color for dryness, by
			// the amount times visibility. A visibility of 0 keeps the color white. For example,
			// wetness 0.5 and visibility 1 gives the midpoint.
			return Color.Lerp(new Color32(255, 255, 255, 255), new Color32(85, 94, 160, 255), wetness * visibility);
		} else {
			return Color.Lerp(new Color32(255, 255, 255, 255), new Color32(204, 175, 75, 255), -wetness * visibility);
		}
	}
	
	public bool stopFire() {
		return false;
	}
	
	public override string modifyName(string name) {
		// Below -0.5 the name gets Dry and above 0.5 it gets Wet; values in between leave it
		// unchanged.
		if (wetness < -0.5) {
			name = "Dry " + name;
		}
		if (wetness > 0.5) {
			name = "Wet " + name;
		}
		return name;
	}
	
	public float wetnessDisplay() {
		if (wetness > 0f) {
			// The 1.5 scale makes the display value reach 1 at a wetness of about 0.67. Dryness
			// shows as 0.
			return wetness * 1.5f;
		} else {
			return 0f;
		}
	}
	
	public override string iconName() {
		return "Wet";
	}
	
	public override float iconProgress() {
		return wetnessDisplay();
	}
	
	public override bool showIcon() {
		// The icon shows once the display value passes 0.01, which is a wetness above about
		// 0.0067.
		return wetnessDisplay() > 0.01f;
	}
	
	public override int iconSlot() {
		return 12;
	}
}
