/*
 * Runs a single crafting view over the game. init builds the one static instance and pulls the
 * player's item and a chosen item onto a UI layer in front of the camera, and Update drives it
 * each frame. Each frame it repositions the camera and light, animates the bin, refreshes combine
 * targets, rescales items and forwards editor updates and clicks to item properties. It combines a
 * dragged item when the mouse is released over a target. Each added item's starting transform is
 * saved in craftingScreenObjects, which destroy uses to put items back, and CraftingScreen.current
 * and ModificationScreen.current are set and cleared together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CraftingScreen : ModificationScreen
{
	/// <summary>
	/// The open screen, or null when closed; init returns early while this is set, so a second
	/// screen is never built on top of an open one.
	/// </summary>
	public static CraftingScreen current;
	public GameObject backing;
	public GameObject light;
	/// <summary>
	/// Set to zero on every frame the screen updates.
	/// </summary>
	public static int lastInCraftingScreen = 0;
	public RecipeDisplay recipeDisplay;
	public List<Item> items = new List<Item>();
	/// <summary>
	/// Saved start transform and flags per item, keyed by the item; destroy indexes this for each
	/// unparented item in items, so every added item needs an entry.
	/// </summary>
	public Dictionary<Item, CraftingScreenObject> craftingScreenObjects = new Dictionary<Item, CraftingScreenObject>();
	public List<UITools> uiComponents = new List<UITools>();
	public int ticks = 0;
	/// <summary>
	/// Tracks the combine targets shown while dragging; _update asks it through dragOK which
	/// dragged/target pair is ready to combine.
	/// </summary>
	public CraftingScreenDragSet dragSet = new CraftingScreenDragSet();
	public static bool probablyGoingToCrash = false;
	/// <summary>
	/// Item held over the bin; if the drag ends while this is set, the item is taken off the
	/// screen.
	/// </summary>
	public Item binItem;
	/// <summary>
	/// Frames of bin opening, clamped to 0..15 and mapped to the open animation's time.
	/// </summary>
	public int binOpenProgress = 0;
	/// <summary>
	/// Only the keys matter: startDrag always stores true.
	/// </summary>
	public Dictionary<Item, bool> hasDraggedDict = new Dictionary<Item, bool>();
	/// <summary>
	/// Counts items sent back beside the player on destroy, so each lands one unit higher than the
	/// previous.
	/// </summary>
	public int resetToPlayerCount = 0;
	/// <summary>
	/// Order matters: the player's item is added first as non-initial, then the chosen item as
	/// initial, which places it and starts dragging it; _init then moves the camera and builds the
	/// backing. If the chosen item is the player's own item, it is added only once.
	/// </summary>
	public static void init(Item i)
	{
		if (CraftingScreen.current != null)
		{
			return;
		}
		Inventory.unselect();
		current = new CraftingScreen();
		// Both statics point at the same instance so ModificationScreen.update can close whichever
		// screen is open.
		ModificationScreen.current = current;
		if (i != Player.current.item)
		{
			current.addItem(Player.current.item, false);
		}
		current.addItem(i, true);
		Player.current.positionInCraftingScreen();
		current._init();
		current.recipeDisplay = RecipeDisplay.createRecipeDisplay();
	}

	public static bool containsItem(Item i)
	{
		return current != null && current.hasItem(i);
	}

	public static void Update()
	{
		if (current != null)
		{
			current._update();
		}
	}

	public bool hasItem(Item i)
	{
		return items.Contains(i);
	}

	public void addItem(Item i, bool initial)
	{
		// An initial item whose definition names a swapout is flagged for removal and replaced by
		// a new item of that name at the same x and y, which is added in its place, again as
		// initial.
		if (initial && i.definition.craftScreenSwapout != string.Empty)
		{
			i._shouldRemove = true;
			Item swapped = Item.CreateItem(i.definition.craftScreenSwapout,i.transform.position.x, i.transform.position.y);
			this.addItem(swapped, initial);
			return;
		}

		if (!i.hasProperty("Player"))
		{
			CollisionTools.setCollidersToMesh(i.gameObject);
		}
		
		// Inventory membership is captured before removal because the reset-to-player choice below
		// depends on where the item came from.
		bool inInventory = i.inInventory();
		if (i.inInventory()) 
		{
			Inventory.removeItem(i);
		}
		// Adding an item again overwrites its earlier saved transform.
		craftingScreenObjects[i] = new CraftingScreenObject();
		CraftingScreenObject cso = craftingScreenObjects[i];
		
		foreach (GameObject go in GameObjectTools.getAllGameObjects(i.gameObject))
		{
			go.layer = GameConfig.layerUI;
		}
		// UI-layer objects stop colliding with each other, and the special UI layer ignores all 32
		// layers.
		Physics.IgnoreLayerCollision(GameConfig.layerUI, GameConfig.layerUI);
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(GameConfig.layerSpecialUI, layer);
		}
		
		cso.startPosition = i.transform.position;
		cso.startRotation = i.transform.rotation;
		cso.startScale = i.transform.localScale;
		// resetPositionToPlayer stays true for inventory items and for non-initial items from the
		// world; an initial world item and the player's own item are never sent beside the player
		// on destroy.
		if (!inInventory)
		{
			if (initial)
			{
				cso.resetPositionToPlayer = false;
			}
		}
		if (i == Player.current.item)
		{
			cso.resetPositionToPlayer = false;
		}
		Camera mainCam = Camera.allCameras[0];
		CachedBounds.reset(i.gameObject);
		
		Bounds bounds = CachedBounds.getBounds(i.gameObject);
		Vector3 adjusted;
		if (initial)
		{
			adjusted = bounds.center - i.transform.position;
			adjusted = Vector3.zero;
			adjusted = adjusted + Vector3.up * 0.3f;
			
			// Example: with adjusted set to (0, 0.3, 0), the item lands 1 right of and 0.3 above
			// the camera, at the item depth -42 also used by getBasePosition.
			i.gameObject.transform.position = new Vector3(mainCam.transform.position.x + adjusted.x + 1f,
			                                              mainCam.transform.position.y + adjusted.y,
			                                              -42f);
		}
		i.gameObject.transform.eulerAngles = i.definition.defaultGroundRotation;
		// Scale shrinks to 60% of the definition scale; a Player item instead gets a uniform 2.1.
		i.gameObject.transform.localScale = i.definition.scale * 0.6f;
		if (i.hasProperty("Player"))
		{
			i.gameObject.transform.localScale = Vector3.one * 2.1f;
		}
		Vector3 size = bounds.max - bounds.min;
		size.z = 0f;
		
		// Collisions between this item and every inventory item are ignored.
		foreach (Item held in Inventory.getItems())
		{
			GameObjectTools.IgnoreCollisionNotStupid(i.gameObject.collider, held.gameObject.collider);
		}
		
		// Goes through the static instance, which init sets before calling this.
		current.items.Add(i);
		if (initial)
		{
			startDrag(i);
		}
		craftingScreenObjects[i].initial = initial;
		if (!initial)
		{
			updateObjectPositioning();
		}
	}

	/// <summary>
	/// Pulls the camera back to z -52, ten units behind the item plane, then adds a translucent
	/// black backing centred by UITools. It switches on the scene's crafting light and puts the bin
	/// at base position plus (-0.5, -0.3, -1), nearer the camera than the items.
	/// </summary>
	public void _init()
	{
		Camera mainCam = Camera.allCameras[0];
		Vector3 camPos = mainCam.transform.position;
		camPos.z = -52f;
		mainCam.transform.position = camPos;
		
		Inventory.unselect();
		
		this.backing = GameObject.CreatePrimitive(PrimitiveType.Plane);
		// With no collider the backing takes no part in physics or raycasts.
		GameObject.Destroy(this.backing.collider);
		this.backing.transform.localScale = new Vector3(10f,10f,1f);
		this.backing.renderer.material.color = new Color(0,0,0,0.6f);
		this.backing.renderer.material.shader = Shader.Find("Transparent/Diffuse");

		UITools uiTools = this.backing.AddComponent("UITools") as UITools;
		uiTools.x = 0.5f;
		uiTools.y = 0.5f;
		uiTools.depth = 15;
		uiTools.setRotation = false;

		light = GameObject.Find("CraftingScreenLight");
		light.light.enabled = true;

		GameObject.Find("bin").transform.position = getBasePosition() + Vector3.left * 0.5f + Vector3.down * 0.3f + Vector3.back;
		GameObject.Find("bin").transform.eulerAngles = new Vector3(0f,270f,0f);
	}

	/// <summary>
	/// Camera x and y at the item depth -42; the bin is placed relative to this.
	/// </summary>
	public Vector3 getBasePosition()
	{
		Camera mainCam = CachedAccess.mainCamera;
		Vector3 camPos = mainCam.transform.position;
		return new Vector3(camPos.x, mainCam.transform.position.y, -42f);
	}

	/// <summary>
	/// Each frame a dragged item is within 1.005 units of the bin, the counter rises by one and
	/// that item is remembered; otherwise it falls. Releasing the drag while an item is remembered
	/// removes it. Example: 20 frames of hovering clamp to 15, giving animation time 1.0; 5 frames
	/// away then give 10/15.
	/// </summary>
	public void updateBin()
	{
		GameObject bin = GameObject.Find("bin");
		bin.animation.Play("open");

        if (Item.currentDragging != null)
        {
            Item draggingItem = Item.currentDragging;
            if (Vector3.Distance(draggingItem.transform.position, bin.transform.position) < 1.005f)
            {
                this.binOpenProgress++;
                this.binItem = Item.currentDragging;
            }
            else
            {
                this.binOpenProgress--;
                this.binItem = null;
            }
        }
        else
        {
            if (this.binItem != null)
            {
                this.removeItem(this.binItem);
                this.items.Remove(this.binItem);
            }
            this.binOpenProgress--;
            this.binItem = null;
        }

		this.binOpenProgress = Mathf.Clamp(this.binOpenProgress, 0, 15);
		
		bin.animation["open"].time = this.binOpenProgress / 15f;
	}

	/// <summary>
	/// All items share the smallest craftingScreenScaleMultiplier among them, capped at 1, so one
	/// small item shrinks every other. Example: multipliers 1 and 0.5 give 0.5 for all; an
	/// unparented item of scale 1 becomes 0.3, a parented one 0.5.
	/// </summary>
	public void updateObjectPositioning()
	{
		float scaleMultiplier = 1f;
		foreach (Item i in items)
		{
			if (i.definition.craftingScreenScaleMultiplier < scaleMultiplier)
			{
				scaleMultiplier = i.definition.craftingScreenScaleMultiplier;
			}
		}
		foreach (Item i in items)
		{
			if (i == null)
			{
				continue;
			}
			if (i.gameObject == null)
			{
				continue;
			}
			Vector3 size = CachedBounds.getBounds(i.gameObject).size;
			size.z = 0f;
			
			Vector3 _scale = i.gameObject.transform.localScale / (size.magnitude / 2.5f);
			
			_scale = Tools.clampVector(_scale, 0.5f, 1f);
			
			if (i.gameObject.transform.parent != null)
			{
				GameObjectTools.maybeSetLocalScale(i.gameObject, i.definition.scale * scaleMultiplier);
			}
			else
			{
				GameObjectTools.maybeSetLocalScale(i.gameObject, i.definition.scale * 0.6f * scaleMultiplier);
			}
			
			// Player items are forced to a uniform 1.53 (2.55 × 0.6), replacing the 2.1 that
			// addItem set.
			if (i.hasProperty("Player"))
			{
				i.gameObject.transform.localScale = Vector3.one * 2.55f * 0.6f;
			}
			// Non-kinematic bodies lose velocity and spin on every call, so motion does not build
			// up across frames.
			if (i.rigidbody != null)
			{
				if (!i.rigidbody.isKinematic)
				{
					i.rigidbody.velocity = Vector3.zero;
					i.rigidbody.angularVelocity = Vector3.zero;
				}
			}
		}
	}

	/// <summary>
	/// If _init found no light, the frame does nothing beyond counting ticks.
	/// </summary>
	public void _update()
	{
		ticks++;
		
		if (this.light == null)
		{
			return;
		}

		// Bin and drag targets update before combines are checked, so dragOK sees this frame's
		// mouseClose values.
		this.updateBin();
		this.dragSet.update();

		// Camera depth -52 and the light at -48, offset 0.1 right and 0.3 up, are reasserted every
		// frame.
		lastInCraftingScreen = 0;
		Camera mainCam = Camera.allCameras[0];
		Vector3 camPos = mainCam.transform.position;
		camPos.z = -52f;
		mainCam.transform.position = camPos;
		this.light.transform.position = new Vector3(mainCam.transform.position.x + 0.1f, mainCam.transform.position.y + 0.3f, -48f);
		
		this.updateObjectPositioning();
		foreach (Item i in this.items)
		{
			if (i == null)
			{
				continue;
			}
			if (i.gameObject == null)
			{
				continue;
			}
			foreach (ItemProperty p in i.properties)
			{
				p.editorUpdate();
			}
		}
		Item dragging = null;
		Item mouseOver = null;
		// When several items qualify, the last one in Item.allItems wins for both dragging and
		// mouse-over.
		foreach (Item i in Item.allItems)
		{
			if (i.dragging)
			{
				dragging = i;
			}
		}
		foreach (Item i in Item.allItems)
		{
			if (i.MouseOver(false))
			{
				mouseOver = i;
			}
		}
		if (mouseOver != null && MouseTools.mouseClicking(0))
		{
			foreach (ItemProperty p in mouseOver.properties)
			{
				p.editorClick();
			}
		}
		
		if (dragging != null)
		{
			// Iterates a copy, so the loop is unaffected if the list changes during a combine.
			foreach (Item i in Tools.clone<Item>(items))
			{
				if (i == null)
				{
					continue;
				}
				EditorCombineInformation eci = dragSet.dragOK(dragging, i);
				if (eci != null)
				{
					// Combining happens on a frame where the left button is no longer held while
					// the target is still near the mouse, i.e. when the drag is released on it.
					if (!Input.GetMouseButton(0))
					{
						eci.combine();
					}
				}
			}
		}
		// Escape or a right-click closes the screen.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			destroy();
		}
		if (Input.GetMouseButtonDown(1))
		{
			destroy();
		}
	}

	/// <summary>
	/// Restores each top-level item's position, rotation, layer and scale, and sends flagged items
	/// outside the inventory beside the player. It then tears down the backing, UI components and
	/// light and clears both statics. Parented items are skipped and follow their parent's
	/// transform.
	/// </summary>
	public override void destroy()
	{
		if (this.recipeDisplay != null)
		{
			recipeDisplay.destroy();
		}
		// The bin is parked far to the left rather than destroyed, since _init finds it again by
		// name.
		GameObject.Find("bin").transform.position = Vector3.left * 10000f;
		this.dragSet.destroy();
		foreach (Item i in this.items)
		{
			if (i == null)
			{
				continue;
			}
			if (i.gameObject.transform.parent != null)
			{
				continue;
			}
			if (i.gameObject.collider != null)
			{
				i.gameObject.collider.enabled = true;
			}
			CollisionTools.revertCollisions(i.gameObject);
			CraftingScreenObject cso = this.craftingScreenObjects[i];
			i.transform.position = cso.startPosition;
			if (i.rigidbody != null)
			{
				foreach (GameObject go in GameObjectTools.getAllGameObjects(i.gameObject))
				{
					go.layer = GameConfig.layerNormal;
				}
				if (!i.rigidbody.isKinematic)
				{
					i.rigidbody.velocity = Vector3.zero;
				}
				// With the GameConfig flag on, non-player items get a fresh Rigidbody;
				// DestroyImmediate removes the old one first so the new one can be added in the
				// same frame. A disabled collider is rebuilt from the definition's
				// colliderDefinition when there is one.
				if (!i.isPlayer() && GameConfig.fixShittyUnityBug)
				{
					UnityEngine.Object.DestroyImmediate(i.rigidbody);
					i.gameObject.AddComponent("Rigidbody");
					if (i.collider != null)
					{
						if (!i.collider.enabled)
						{
							UnityEngine.Object.DestroyImmediate(i.collider);
							if (i.definition.colliderDefinition != null)
							{
								i.definition.colliderDefinition.apply(i.gameObject);
							}
						}
					}
				}
			}
			i.transform.rotation = cso.startRotation;
			// Inventory items get their saved scale back; others return to the definition scale,
			// and Player items to a uniform 2.1.
			if (i.inInventory())
			{
				i.transform.localScale = cso.startScale;
			}
			else
			{
				i.transform.localScale = i.definition.scale;
			}
			if (i.hasProperty("Player"))
			{
				i.gameObject.transform.localScale = Vector3.one * 2.1f;
			}
			if (!i.inInventory() && cso.resetPositionToPlayer)
			{
				resetToPlayerCount++;
				// Example: the second item sent back lands 3 right of the player and between 2 and
				// 3 units above it.
				i.transform.position = Player.current.transform.position + Vector3.right * 3f + Vector3.up * UnityEngine.Random.Range(0f,1f) + Vector3.up * resetToPlayerCount;
			}
		}
		CollisionTools.resetColliderHistory();
		UnityEngine.Object.Destroy(this.backing);
		// Clearing both statics lets init open a new screen later.
		current = null;
		ModificationScreen.current = null;
		foreach (UITools ui in uiComponents)
		{
			UnityEngine.Object.Destroy(ui);
		}
		Inventory.unselect();
		light.light.enabled = false;
	}

	/// <summary>
	/// True from startDrag until removeHasDragged clears the item.
	/// </summary>
	public bool hasDragged(Item i)
	{
		return hasDraggedDict.ContainsKey(i);
	}

	public void removeHasDragged(Item i)
	{
		if (hasDraggedDict.ContainsKey(i))
		{
			hasDraggedDict.Remove(i);
		}
	}

	/// <summary>
	/// Detaches a parented item from its parent with a sound and cache resets, then adds it as
	/// non-initial if it has no saved entry yet; for initial items addItem calls this after the
	/// entry exists.
	/// </summary>
	public void startDrag(Item i)
	{
		hasDraggedDict[i] = true;
		if (i.transform.parent != null)
		{
			Audio.playSound("item_deconstruct", i.gameObject);
			CachedAccess.reset(i.gameObject.transform.parent.gameObject);
			i.transform.parent = null;
			CachedAccess.reset(i.gameObject);
		}
		if (!craftingScreenObjects.ContainsKey(i))
		{
			addItem(i, false);
		}
	}

	/// <summary>
	/// Drops the item and its saved entry and reverts its collisions; an item outside the inventory
	/// is placed 4 up and 1 right of the player item's saved start position.
	/// </summary>
	public void removeItem(Item i)
	{
		if (!hasItem(i))
		{
			return;
		}
		items.Remove(i);
		craftingScreenObjects.Remove(i);
		CachedAccess.reset(i.gameObject);
		CollisionTools.revertCollisions(i.gameObject);
		if (!i.inInventory())
		{
			i.transform.position = craftingScreenObjects[Player.current.item].startPosition + Vector3.up * 4f + Vector3.right * 1f;
		}
	}

	/// <summary>
	/// Dropping a screen item into the inventory takes it off the screen.
	/// </summary>
	public void finishDrag(Item i)
	{
		if (i.inInventory())
		{
			if (hasItem(i))
			{
				removeItem(i);
			}
		}
	}
}
