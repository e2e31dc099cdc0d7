/*
 * Implements a row of ten inventory slots as Unity components, built by init and kept in the
 * static array all, which nearly every method scans. An item is stored only in the item field of
 * its first slot but covers inventorySlots consecutive slots, so occupancy and containment are
 * found by testing each slot's span. Each frame, Update handles clicks, the scroll wheel and
 * number keys, picks a frame material from flags that speculativePlace sets, clears those flags,
 * then positions the frame and its item. A selected slot carries its item on the player and shows
 * a clone in the bar, while an unselected slot keeps the item in the bar. init must run before any
 * Update, and positionForNumber reads all[0].slideOn.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
	/// <summary>
	/// Keyed by definition id, so addItem overwrites an entry that has the same id, and
	/// containsItem matches by id rather than by instance.
	/// </summary>
	public static Dictionary<string, Item> itemDictionary = new Dictionary<string, Item>();
	public int num;
	
	public Item item;
	
	public static Inventory[] all;
	
	public bool selected;
	
	public GameObject ambient_light;
	
	
	/// <summary>
	/// Only all[0].slideOn is read, in positionForNumber: at 1 the row sits at viewport y .92, and
	/// at 0 it is at .92 + .3 = 1.22, above the screen.
	/// </summary>
	public float slideOn;
	
	/// <summary>
	/// Set on a slot that selectPrevious or selectNext has just selected, so that slot skips scroll
	/// handling in its next Update and one wheel tick moves the selection by only one slot.
	/// </summary>
	public bool ignoreInput;
	
	/// <summary>
	/// Clone of item, shown in the bar while the real item is carried; hidden far away by
	/// doStandardPositioning and destroyed once item is null.
	/// </summary>
	public Item dummyItem;
	
	/// <summary>
	/// Set by speculativePlace and reset at the end of Update, so a highlight lasts only until this
	/// slot's next Update unless it is set again.
	/// </summary>
	public bool showItemFitting;
	public bool showItemNotFitting;
	
	private void Start()
	{
		// Needs a scene object named InventoryLight; the clone follows this frame, 4 units behind
		// it.
		ambient_light = Instantiate(GameObject.Find("InventoryLight")) as GameObject;
		ambient_light.transform.parent = transform;
		ambient_light.transform.localPosition = Vector3.back*4;
		
		gameObject.AddComponent("BoxCollider");
		
		
		gameObject.layer = GameConfig.layerUI;
	}
	
	/// <summary>
	/// Matches only the item field, so it returns the first slot of an item's span, or null if the
	/// item is not stored.
	/// </summary>
	public static Inventory getInventoryForItem(Item i)
	{
		foreach(Inventory inv in all)
		{
			if(inv.item == i)
				return inv;
		}
		return null;
	}
	
	public static Item selectedItem()
	{
		for(int i = 0; i < all.Length; i++)
		{
			if(all[i].selected)
			{
				return all[i].item;
			}
		}
		return null;
	}
	
	public static bool containsItem(Item i)
	{
		return itemDictionary.ContainsKey(i.definition.id);
	}
	
	public static List<Item> getItems()
	{
		List<Item> itemList = new List<Item>();
		for(int i = 0; i < all.Length; i++)
		{
			if(all[i].item != null)
				itemList.Add(all[i].item);
		}
		return itemList;
	}
	
	public static bool mouseOverAny()
	{
		foreach(Inventory i in all)
		{
			if(i.MouseOver())
				return true;
		}
		return false;	
	}
	
	/// <summary>
	/// selectThis toggles, so calling it on a selected slot deselects it; it does nothing while a
	/// CraftingScreen is open.
	/// </summary>
	public static void unselect()
	{
		foreach(Inventory i in all)
		{
			if(i.selected)
				i.selectThis();
		}	
	}
	
	public Vector3 getWorldPosition()
	{
		Camera c = CachedAccess.mainCamera;
		// The depth is set to 10 minus the camera's z, so for a camera at z = -10 the returned
		// point is 20 units in front of it.
		Vector3 screen = c.WorldToScreenPoint(transform.position);
		screen.z = 10 - c.transform.position.z;
		return c.ScreenToWorldPoint(screen);
	}
	
	private void Update()
	{
		// A selected slot whose span no longer holds any item deselects itself.
		if(selected && getContainedItem() == null)
			selectThis();
		if(item == null && dummyItem != null)
			dummyItem.destroy();
		
		// Clicking any slot that an item covers toggles selection on that item's first slot.
		if(MouseOver() && MouseTools.mouseClicking(0))
		{
			Item contained = getContainedItem();
			if(contained != null && getInventoryForItem(contained) != null)
			{
				getInventoryForItem(contained).selectThis();
				getInventoryForItem(contained).updatePositioning();
			}
		}
		
		
		
		if(Item.currentDragging == null && selected && !ignoreInput)
		{
			if(Input.GetAxis("Mouse ScrollWheel") < 0)
			{
				selectPrevious();
			}
			if(Input.GetAxis("Mouse ScrollWheel") > 0)
			{
				selectNext();
			}
		}
		if(ignoreInput)
			ignoreInput = false;
		
		// Slot 0 answers key 1, slot 8 answers key 9.
		if(Input.GetKeyDown((KeyCode)('0' + num + 1)))
		{
			selectThis();
		}
		
		// Items marked carryExclusive are forced back into the selected state.
		if(item != null && item.definition.carryExclusive && !selected)
			selectThis();
		
		if(Input.mousePosition.y > Screen.height * 0.9f)
		{
			slideOn += .1f;
			if(slideOn > 1)
				slideOn = 1;
		}
		else
		{
			slideOn -= .05f;
			if(slideOn < 0)
				slideOn = 0;
		}
		// This overrides the mouse-driven value computed above: slideOn ends as 0 in the main menu
		// or when the UI is hidden, and 1 otherwise.
		if(MainMenu.inMainMenu)
			slideOn = 0;
		else
			slideOn = 1;
		if(GameConfig.hideUI)
			slideOn = 0;
		
		if(Level.current.tileset == "JungleCaverns")
			ambient_light.light.intensity = 0.3f;
		else
			ambient_light.light.intensity = 0.5f;
		
		// True when this slot lies in the span of a selected item, so every slot that item covers
		// is highlighted.
		bool occupiedByClickedItem = false;
		Item containItem = getContainedItem();
		if(containItem != null && getInventoryForItem(containItem) != null && getInventoryForItem(containItem).selected)
		{
			occupiedByClickedItem = true;
		}
		
		// Priority: red not-fitting, then selected, then green fitting, then occupied, then the
		// plain frame.
		if(showItemNotFitting)
			renderer.material = Resources.Load("gui/Materials/ui-frame-red") as Material;
		else if(selected || occupiedByClickedItem)
			renderer.material = Resources.Load("gui/Materials/ui-frame-selected") as Material;
		else if(showItemFitting)
			renderer.material = Resources.Load("gui/Materials/ui-frame-green") as Material;
		else if(occupied() || (showItemFitting==true))
			renderer.material = Resources.Load("gui/Materials/ui-frame-occupied") as Material;
		else
			renderer.material = Resources.Load("gui/Materials/ui-frame") as Material;
		
		showItemFitting = false;
		showItemNotFitting = false;
		
		transform.position = positionForNumber(num);
		
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		if(item != null)
		{
			// Velocities are zeroed while the body is non-kinematic, and the body is left
			// kinematic so physics does not move a stored item.
			if(item.gameObject.rigidbody != null)
			{
				item.gameObject.rigidbody.isKinematic = false;
				item.gameObject.rigidbody.velocity = Vector3.zero;
				item.gameObject.rigidbody.angularVelocity = Vector3.zero;
				item.gameObject.rigidbody.isKinematic= true;
			}
			
			if(!item.isReallyDragging())
			{
				updatePositioning();
			}
		}
	}
	
	/// <summary>
	/// x = .05 + num/9 * .9 gives .05 for slot 0 and .95 for slot 9. Callers average slot num with
	/// slot num + slots - 1 to centre an item: a 3-slot item at slot 2 sits at x (.25 + .45)/2 =
	/// .35.
	/// </summary>
	public static Vector3 positionForNumber(int num)
	{
		Camera cam = CachedAccess.mainCamera;
		return cam.ViewportToWorldPoint(
			new Vector3(.05f + ((float)num/9) * .9f, .92f + 0.3f*(1-all[0].slideOn), 10));
	}
	
	
	
	
	/// <summary>
	/// True if any stored item's span i &lt;= num &lt; i + slots includes this slot; a 2-slot item
	/// at slot 3 occupies slots 3 and 4.
	/// </summary>
	public bool occupied()
	{
		for(int i = 0; i < all.Length; i++)
		{
			if(all[i].item != null && num >= i && num < i + all[i].item.definition.inventorySlots)
				return true;
		}
		return false;
	}
	
	public bool carryHandleValid(Item i)
	{
		if(i.definition.carryHandle != string.Empty &&
			i.gameObject.transform.Find(i.definition.carryHandle) != null)
		{
			return true;	
		}
		return false;
	}
	
	/// <summary>
	/// Returns the lowest slot index where itemFits holds, or -1 if none does.
	/// </summary>
	public static int findSlotFor(Item i)
	{
		for(int slot = 0; slot < Inventory.all.Length; slot++)
		{
			if(Inventory.all[slot].itemFits(i))
			{
				return slot;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Marks the item's would-be span green or red, with indices past the last slot skipped; items
	/// with negative slot counts mark nothing.
	/// </summary>
	public void speculativePlace(Item i)
	{
		if(i.definition.inventorySlots < 0)
			return;
		
		if(itemFits(i))
		{
			for(int j = num; j < num + i.definition.inventorySlots; j++)
			{
				if(j < all.Length)
					all[j].showItemFitting = true;
			}
		}
		else
		{
			for(int j = num; j < num + i.definition.inventorySlots; j++)
			{
				if(j < all.Length)
					all[j].showItemNotFitting = true;
			}
		}
	}
	
	/// <summary>
	/// A 3-slot item at slot 8 fails because 8 + 3 &gt; 10; a 0-slot item passes whenever
	/// canRightClick allows it, since the loop is empty.
	/// </summary>
	public bool itemFits(Item i)
	{
		if(!i.canRightClick())
			return false;
		
		if(i.definition.inventorySlots < 0)
			return false;
		
		if(num + i.definition.inventorySlots <= all.Length)
		{
			for(int j = num; j < num + i.definition.inventorySlots; j++)
			{
				if(j < all.Length && all[j].occupied())
					return false;
			}
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Rotates the item so the handle's local rotation lines up with the finger joint, then shifts
	/// it by the handle's offset so the handle lands on the finger.
	/// </summary>
	public void carryWithCarryHandle(Item i)
	{
		GameObject carryHandle = i.gameObject.transform.Find(i.definition.carryHandle).gameObject;
		GameObject hand = GameObject.Find("C:Jnt_R_Finger");
		i.transform.rotation = hand.transform.rotation * carryHandle.transform.localRotation;
		i.transform.position = hand.transform.position + (i.transform.position - carryHandle.transform.position);
	}
	
	/// <summary>
	/// The order of the branches matters: carryModeNone is tested first, then a valid carry handle
	/// overrides every other mode. While a ModificationScreen is open, the item is parked 30 units
	/// above the player.
	/// </summary>
	public void updatePositioning()
	{
		if(selected)
		{
			if(dummyItem == null && item != null)
			{
				dummyItem = LevelHibernate.cloneItem(item);
				dummyItem.transform.localScale = dummyItem.getScale();
			}
			
			if(ModificationScreen.current == null)
			{
				if(item.definition.carryMode == ItemDefinition.carryModeNone)
				{
					doStandardPositioning();
				}
				else if(carryHandleValid(item))
				{
					carryWithCarryHandle(item);
				}
				else if(item.definition.carryMode == ItemDefinition.carryModeFront)
				{
					item.transform.position = Player.current.transform.position;
					item.transform.rotation = Player.current.transform.rotation;
					item.transform.Translate(Vector3.back);
					item.transform.position = item.transform.position + Vector3.up*1;
				}
				else if(item.definition.carryMode == ItemDefinition.carryModeRightHand || (item.definition.carryMode == ItemDefinition.carryModeBack && (Player.current.runProgress == 0)))
				{
					GameObject Hand = GameObject.Find("C:Jnt_R_Hand");
					item.transform.position = Hand.transform.position;
					item.transform.rotation = Hand.transform.rotation;
					item.transform.position = item.transform.TransformPoint(item.definition.carryOffset);
					item.transform.Rotate(item.definition.carryRotation);
				}
				else if(item.definition.carryMode == ItemDefinition.carryModeLeftHand)
				{
					GameObject Hand = GameObject.Find("C:Jnt_L_Hand");
					item.transform.position = Hand.transform.position;
					item.transform.rotation = Hand.transform.rotation;
					item.transform.position = item.transform.TransformPoint(item.definition.carryOffset);
					item.transform.Rotate(item.definition.carryRotation);
				}
				else
				{
					GameObject Spine = GameObject.Find("C:Jnt_Spine1");
					item.transform.position = Spine.transform.TransformPoint(new Vector3(0, 0, 0.2f));
					item.transform.rotation = Spine.transform.rotation;
					item.transform.Rotate(new Vector3(90, 0, 0));
					item.transform.position += Player.current.transform.rotation * new Vector3(0, 0, .5f);
				}
				
				if(!item.rigidbody.isKinematic)
				{
					item.rigidbody.velocity = Vector3.zero;
				}
				// Keeps the carried item from colliding with the player's own collider.
				GameObjectTools.IgnoreCollisionNotStupid(item.gameObject.collider, Player.current.collider);
			}
			else
			{
				item.transform.position = Player.current.transform.position + Vector3.up*30;
			}
			
			if(dummyItem != null)
			{
				dummyItem.transform.eulerAngles = item.definition.idleRotation;
				dummyItem.transform.position = (transform.position + positionForNumber(num + item.definition.inventorySlots-1))/2;
			}
			
		}
		else
		{
			// Leaves an item alone while the crafting screen reports it as dragged.
			if(CraftingScreen.current != null && CraftingScreen.current.hasDragged(item))
			{
				return;
			}
			doStandardPositioning();
		}
	}
	
	public void doStandardPositioning()
	{
		item.transform.eulerAngles = item.definition.idleRotation;
		item.transform.position = (transform.position + positionForNumber(num + item.definition.inventorySlots-1))/2;
		
		if(dummyItem != null)
		{
			// Moves the clone out of view instead of destroying it, so it can be reused when the
			// slot is selected again.
			dummyItem.transform.position = new Vector3(10000, 0, 0);
		}
		
		if( item.rigidbody != null && !item.rigidbody.isKinematic)
		{
			item.rigidbody.velocity = Vector3.zero;
			item.rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Selecting clears every other slot and plays the equip sound; calling this on the selected
	/// slot only deselects it, silently.
	/// </summary>
	public void selectThis()
	{
		if(CraftingScreen.current != null)
			return;
		if(selected)
		{
			selected = false;
			return;
		}
		Audio.playSound("inventory_equip_**", Player.current.gameObject);
		foreach(Inventory i in all)
			i.selected = false;
		selected = true;
	}
	
	public void selectPrevious()
	{
		for(int i = 0; i < all.Length; i++)
		{
			// Wraps from slot 0 to the last slot.
			if(i == num-1 || (i == all.Length-1 && num == 0))
			{
				all[i].selectThis();
				all[i].ignoreInput = true;
			}
		}
	}
	
	public void selectNext()
	{
		for(int i = 0; i < all.Length; i++)
		{
			// Wraps from the last slot to slot 0.
			if(i == num+1 || (i == 0 && num == all.Length-1))
			{
				all[i].selectThis();
				all[i].ignoreInput = true;
			}
		}
	}
	
	public bool MouseOver()
	{
		Camera cam = Camera.allCameras[0];
		Vector3 viewportPos = cam.WorldToViewportPoint(transform.position);
		
		Vector3 mousePos = Input.mousePosition;
		mousePos = cam.ScreenToViewportPoint(mousePos);
		Vector2 inventoryArea = new Vector2( viewportPos.x , viewportPos.y );
		Vector2 mouse = new Vector2( mousePos.x, mousePos.y );
		// The projected position is replaced by a fixed area at x = .05 + .1 * num, y = .919 with
		// size .1 by .16 in viewport units, so the hit area does not follow slideOn.
		inventoryArea.x = .05f + .1f * num;
		inventoryArea.y = .919f;
		
		return Tools.pointInRect(inventoryArea, new Vector2(.1f, .16f), mouse);
	}
	
	/// <summary>
	/// Start runs later, on each frame's first frame update, and adds the light and collider.
	/// </summary>
	public static void init()
	{
		all = new Inventory[10];
		
		for (int i = 0; i < 10; i++)
		{
			GameObject frame = Instantiate(Resources.Load("gui/frame")) as GameObject;
			frame.AddComponent("Inventory");
			Inventory inv = frame.GetComponent("Inventory") as Inventory;
			inv.num = i;
			all[i] = inv;
		}
	}
	
	/// <summary>
	/// Unlike item, this returns whatever item's span covers this slot, even when the item is
	/// stored in an earlier slot.
	/// </summary>
	public Item getContainedItem()
	{
		for(int i = 0; i < all.Length; i++)
		{
			if(all[i].item != null && num >= i && num < i + all[i].item.definition.inventorySlots)
			{
				return all[i].item;
			}
		}
		return null;
	}
	
	public void removeItem()
	{
		if(item != null)
		{
			// Clears the item's back-reference and its id entry before emptying the slot.
			item.slot = null;
			itemDictionary.Remove(item.definition.id);
			item = null;
		}
	}
	/// <summary>
	/// Does not check itemFits or clear other slots; the item's span is implied by this slot's num.
	/// </summary>
	public void addItem(Item i)
	{
		itemDictionary[i.definition.id] = i;
		item = i;
	}
	
	/// <summary>
	/// Clears every slot whose item field holds i.
	/// </summary>
	public static void removeItem(Item i)
	{
		for (int j = 0; j < all.Length; j++)
		{
			if(all[j].item == i)
			{
				all[j].removeItem();
			}
		}
	}
}
