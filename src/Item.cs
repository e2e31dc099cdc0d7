/*
 * Drives one draggable world object from its components and a list of ItemProperty plug-ins. Unity
 * calls Start once, then Update, FixedUpdate and LateUpdate each frame; Update runs the helpers in
 * a set order: depth and tilt, property updates, layer, text, mouse-over, rigidbody sync,
 * collision ignoring, scale, right-click, sub-items, removal, and finally drag handling. Static
 * state is shared by every item: allItems is the registry, staticMouseOver names the one hovered
 * item, and currentDragging names the item being moved. Properties live in three views (list,
 * array snapshot, name map) that only the add and remove methods keep in step. Static factories
 * build items from model resources or saved definitions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Item : MonoBehaviour {

	/// <summary>
	/// Set by startDrag and cleared by finishDrag; depth() reads it to keep the moved item at
	/// crafting-screen depth.
	/// </summary>
	public static Item currentDragging;
	public GameObject textObject;
	public int ticks;
	public Vector3 lastVelocity;
	/// <summary>
	/// Starts at a random value so that the periodic checks on randTicks modulo 100 or 50 land on
	/// different frames for different items.
	/// </summary>
	public int randTicks = UnityEngine.Random.Range (0, 10000000);
	public int childrenRemoved = 0;
	public bool mouseOverThisFrame = false;
	/// <summary>
	/// Counts consecutive hovered frames and drops to 0 whenever the mouse leaves; updateText shows
	/// the full label once it passes 20.
	/// </summary>
	public int mouseOverTicks;
	public bool onScreen = false;
	public SnapHelper snapHelper;
	public bool draggable = true;

	public bool setColor = true;
	public Rigidbody _rigidbody;
	public bool dummy = false;
	public ItemDefinition definition = new ItemDefinition();
	public ItemHelper helper;

	public List<ItemProperty> properties = new List<ItemProperty>();
	/// <summary>
	/// Snapshot of properties, rebuilt with ToArray after every add or remove; the per-frame loops
	/// index this array rather than the list.
	/// </summary>
	public ItemProperty[] propertyArray = new ItemProperty[0];
	/// <summary>
	/// Each property is stored under two keys: its getTypeName() and that name with "ItemProperty"
	/// removed. A type name "ItemPropertyJoint" is stored under both itself and "Joint", which is
	/// why lookups such as hasProperty("Joint") work.
	/// </summary>
	public Dictionary<string, ItemProperty> propertyMap = new Dictionary<string, ItemProperty>();
	
	/// <summary>
	/// Keyed by the other object's instance ID as text: OnCollisionEnter adds an entry only if the
	/// key is new, and OnCollisionExit removes it. Read by anyCollidersGround and
	/// indirectlyCollidesWithPlayer.
	/// </summary>
	public Dictionary<string, Collision> collisions = new Dictionary<string, Collision>();
	public int lastDragging = 0;
	/// <summary>
	/// Height the item rests at when hover-lifted; values at or below -9999 mean no height has been
	/// recorded, and updateGlowHover tests for that.
	/// </summary>
	public float floatY = -99999;
	public ItemLayerHelper layerHelper;
	public bool markForDebug = false;
	
	/// <summary>
	/// Visited set for indirectlyCollidesWithPlayer; during a search every item reached shares the
	/// same dictionary instance.
	/// </summary>
	public Dictionary<Item, bool> indirectPlayerMap = new Dictionary<Item, bool> ();
	public bool dragging;
	/// <summary>
	/// Frames the button has been held while dragging is set; once it reaches
	/// MouseTools.clickLength a press becomes a real drag, and it is reset to 0 on any frame with
	/// no drag.
	/// </summary>
	public int draggingTicks = 0;
	public Inventory slot;
	public GameObject backing;
	public bool _shouldRemove;
	public ItemDisplay display;
	public bool glowDisplaying;
	private Vector3 _scale = Vector3.zero;
	
	private float lastYVelocity;
	public List<Item> children = new List<Item>();
	/// <summary>
	/// Offset from the item's position to the grab point, so the item keeps its place under the
	/// cursor; it is zeroed when the item is taken from an inventory.
	/// </summary>
	private Vector3 dragOffset;
	public bool _collisionEnabled = true;
	public bool justDeserialized = false;
	public int lastClicking = 0;
	
	/// <summary>
	/// Queue filled by delayedAddProperty and emptied at the start of the next updateProperties.
	/// </summary>
	public List<ItemProperty> propertiesToAdd;
	/// <summary>
	/// Cache of direct children that carry an Item; null means getSubItems rebuilds it on its next
	/// call.
	/// </summary>
	public SubItemInformation[] _subItems = null;
	public bool forceNotDraggable = false;
	public bool forceKinematic = false;
	
	/// <summary>
	/// Builds the helper at construction, so it already exists before Start and before any factory
	/// method touches the new component.
	/// </summary>
	public Item(){
		helper = new ItemHelper ();
		helper.item = this;
	}
	
	/// <summary>
	/// Non-dummy items register here in Start and leave it in destroy; getItemById, draggingCount,
	/// hasJoint, getJoints and updateIgnoreCollisions all scan it linearly.
	/// </summary>
	public static List<Item> allItems = new List<Item>();
	/// <summary>
	/// Set by staticallyDetermineMouseOver; MouseOver compares against it, so at most one item
	/// reports the mouse as over it.
	/// </summary>
	public static Item staticMouseOver = null;
	/// <summary>
	/// Creates this item's text object, registers the item, and builds the two helpers; Update
	/// calls layerHelper.update, so it depends on Start having run first.
	/// </summary>
	void Start () {
		textObject = Instantiate (GameObject.Find ("TextBase")) as GameObject;
		
		if (!dummy && !allItems.Contains(this)){
			allItems.Add (this);
		}
		
		// Starting layer only; updateLayer overwrites it every frame with GameConfig.layerNormal
		// or layerUI.
		gameObject.layer = 9;
		
		if (definition.glow > 0){
			backing = Instantiate (GameObject.Find ("ItemBacking")) as GameObject;
			backing.renderer.material.shader = Shader.Find("Particles/Additive");
			// The glow quad is 2 by 2 units and almost flat in z, and is drawn additively behind
			// the item.
			Vector3 scale = Vector3.one * 2;
			scale.z = 0.01f;
			backing.transform.localScale = scale;
		}
		snapHelper = new SnapHelper ();
		snapHelper.obj = gameObject;
		
		layerHelper = new ItemLayerHelper ();
		layerHelper.item = this;

	}
	
	/// <summary>
	/// Adds an empty joint property the first time it is asked for, so callers always receive one.
	/// </summary>
	public ItemPropertyJoint getJointProperty(){
		if (!hasProperty ("Joint")) {
			addProperty(new ItemPropertyJoint());
		}
		return getProperty ("Joint") as ItemPropertyJoint;
	}
	
	void OnCollisionExit  (Collision collision) {
		collisions.Remove(collision.gameObject.GetInstanceID().ToString());
		
	}
	
	void OnCollisionEnter(Collision collision) {
		
		// Only the first contact per object is kept, so a repeat enter without an exit leaves the
		// earlier Collision in place.
		string key = collision.gameObject.GetInstanceID().ToString();
		if (!collisions.ContainsKey(key)){
			collisions.Add (key, collision);
		}

		
		// Dispatch order: every property gets handleCollision, then handleHit if the other object
		// is an Item, then handlePlayerHit if it is the Player.
		foreach (ItemProperty property in properties){
			property.handleCollision(collision);
		}

		if (collision.gameObject.GetComponent ("Item") != null){
			foreach (ItemProperty property in properties){
				property.handleHit(collision.gameObject.GetComponent ("Item") as Item);
			}
		}

		if (collision.gameObject.GetComponent ("Player") != null) {
			foreach (ItemProperty property in properties) {
				property.handlePlayerHit (collision.gameObject.GetComponent ("Player") as Player);
			}
		}
	}
	
	/// <summary>
	/// For the player's own item, defers to Player.dead; otherwise an animal property's dead flag
	/// decides, and any other item counts as alive.
	/// </summary>
	public bool dead(){

		if (Player.current.item == this) {
			return Player.current.dead ();
		}

		if (getProperty ("Animal") != null) {

			ItemPropertyAnimal animal = getProperty ("Animal") as ItemPropertyAnimal;
			if (animal.dead) {
				return true;
			}
			
		}
		return false;
	}
	
	public float distanceToPlayer(){
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// destroyed item reports distance 0 here.
		if (this == null) {
						return 0;
				}
		return Vector3.Distance (transform.position, Player.current.transform.position);
	}
	public float distanceTo(Item i){
		return Vector3.Distance (transform.position, i.transform.position);
	}
	
	public string[] fields(){
		return new string[]{"name"};
	}

	public void OnDestroy(){
		Destroy (textObject);
		Destroy (backing);
		if (display != null) {
			display.destroy();
		}
	}

	public bool isPlayer(){
		return Player.current.item == this;
	}
	/// <summary>
	/// Counts as in the level unless it is the player or is held in an inventory.
	/// </summary>
	public bool inLevel(){
		if (hasProperty ("Player")) {
						return false;
				}
		if (inInventory ()) {
						return false;
				}
		return true;
	}

	public bool underCover(){
		return false;
	}

	/// <summary>
	/// Reports a recorded collision with any Block; stale entries whose Collision or collider is
	/// gone are skipped.
	/// </summary>
	public bool anyCollidersGround(){
		foreach (Collision col in collisions.Values){
			if (col == null){continue;}
			if (col.collider == null){continue;}
			Debug.Log ("coll");
			if (col.gameObject.GetComponent("Block") != null){
				Debug.Log ("Block beav");
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Casts three rays down at x offsets of -0.199, 0 and +0.199. Each starts 0.45 below the
	/// position (up 0.05, then down 0.5) and runs 0.8, so it reaches 1.25 below the position. The
	/// first valid hit on any ray returns true.
	/// </summary>
	public bool standingOnGround(){
		for (int i = -1; i <= 1; i++){
			Vector3 start = transform.position + Vector3.right * i * 0.199f + Vector3.down * -0.05f + Vector3.down * 0.5f;
			float height = 0.8f;
			RaycastHit[] hit = Physics.RaycastAll(start, Vector3.down, height);
			for (int j = 0; j < hit.Length; j++){
				if (validForStandingOnGround(hit[j].collider.gameObject)){
					return true;	
				}
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Walks up the hierarchy first, so a collider counts as ground if any ancestor counts. Then it
	/// rejects this item itself and accepts a Block, or an Item that does not ignore player
	/// collisions.
	/// </summary>
	public bool validForStandingOnGround(GameObject gobj){
		if (gobj.transform.parent != null && this.validForStandingOnGround(gobj.transform.parent.gameObject)){
			return true;
		}
		
		
		if (gameObject == gobj){return false;}
		if (gobj.GetComponent("Block") != null){return true;}
		Item item = gobj.GetComponent("Item") as Item;
		if (item != null  && !item.ignorePlayerCollision()){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows, resizes or removes the floating name label, and positions it from the item's viewport
	/// point.
	/// </summary>
	private void updateText(){
		if (definition.ignoreMouse) {
			if (display != null) {
				display.destroy();
				display = null;
			}
			return;
		}
		// Hovering for more than 20 frames shows the large label; holding Left Alt shows the small
		// one.
		bool fullInfo = mouseOverTicks > 20;
		bool keyHeld = Input.GetKey(KeyCode.LeftAlt);
		bool bigInfo = false;
		Camera cam = CachedAccess.mainCamera;
		Vector3 point = cam.WorldToViewportPoint(transform.position);
		
		if (keyHeld || fullInfo || bigInfo){
			if (display == null){
				display = ItemDisplay.create ();
			}
			if (fullInfo || bigInfo){
				display.text.textSize = 0.35f;
				display.width = 4;
				display.height = 3;
			} else {
				display.text.textSize = 0.2f;
				display.x -= 1.6f;
				display.y -= 1.6f;
				display.width = 0;
				display.height = 0;
			}
			
			display.text.maxLength = 20;
			display.text.setText (getName());
			
			
			display.lockToScreen();
		} else{
			if (display != null){
				display.destroy();
				display = null;
			}
		}
		if (display != null){
			// Maps viewport space onto the display's 16 by 10 grid. An item at the screen centre
			// (0.5, 0.5) puts the label at (9, 6).
			display.x = point.x * 16 + 1;
			display.y = point.y * 10 + 1;
			
			if (bigInfo){
				display.x += 1;
				display.y += 1;
			}
		}
	}
	
	/// <summary>
	/// Starts from the object name and uses the definition's displayName instead when it is set.
	/// Each property may then rewrite the name in list order. The description is added on a new
	/// line in parentheses, except while Left Alt is held.
	/// </summary>
	private string getName(){
		string name = this.name;
		if (definition.displayName != string.Empty) {
			name = definition.displayName;
		}
		
		foreach (ItemProperty property in properties) {
			name = property.modifyName (name);		
		}
		
		if (definition.displayDescription != string.Empty && !Input.GetKey(KeyCode.LeftAlt)) {
			name += "\n(" + definition.displayDescription + ")";
		}
		return name;
	}
	
	/// <summary>
	/// Collects the Item components found among the objects GameObjectTools.getAllGameObjects
	/// returns for this object.
	/// </summary>
	public List<Item> getChildren(){
		List<GameObject> objs = GameObjectTools.getAllGameObjects (gameObject);
		List<Item> items = new List<Item> ();
		foreach (GameObject obj in objs) {
			Item item = obj.GetComponent("Item") as Item;
			if (item != null){
				items.Add (item);
			}
		}
		return items;
		
	}
	
	/// <summary>
	/// In an open crafting screen, items outside the inventory keep their defined scale. An
	/// inventory item that is not the player's current item (or has carry mode none) is box-fitted
	/// to 0.2 × slots wide by 0.2 by 0.2, so two slots give a 0.4 × 0.2 × 0.2 box. Every other case
	/// uses the defined scale.
	/// </summary>
	public Vector3 getScale(){
		if (CraftingScreen.current != null && !inInventory()) {
			return definition.scale;
		}
		if (Inventory.containsItem (this)){
			
			if (Player.current.getCurrentItem() != this || definition.carryMode == ItemDefinition.carryModeNone){
				return GameObjectTools.boxFitMeshSize (gameObject, new Vector3(0.2f * definition.inventorySlots, 0.2f, 0.2f));
				
			}
		}
		
		return definition.scale;
	}
	
	private void updateProperties(){
		// The queue is flushed before the loop, and addProperty rebuilds propertyArray, so queued
		// properties already get this frame's update. A queued property whose type is already
		// present is dropped by addProperty.
		if (propertiesToAdd != null) {
			foreach (ItemProperty pr in propertiesToAdd){
				addProperty (pr);
		
			}
			propertiesToAdd = null;
		}
		
		
		// Removal waits until after the loop, because removeProperty reassigns propertyArray and
		// would change the array that is being indexed.
		List<ItemProperty> delete = null;
		for (int i = 0; i < propertyArray.Length; i++){
			propertyArray[i].update ();
			propertyArray[i].ticks++;
			propertyArray[i].randTicks++;
			if (propertyArray[i]._shouldRemove){
				if (delete == null) {
					delete = new List<ItemProperty>();
				}
				delete.Add(propertyArray[i]);
			}
		}
		
		if (delete != null) {
			foreach (ItemProperty del in delete){
				removeProperty(del);
			}
		}
	}

	/// <summary>
	/// Gives properties a hook that Unity runs after every Update of the frame.
	/// </summary>
	void LateUpdate(){
		for (int i = 0; i < propertyArray.Length; i++){
			properties[i].lateUpdate ();
		}

	}

	/// <summary>
	/// Called from FixedUpdate for glowing items only. It fades the backing by mouse distance and,
	/// while the mouse is within 2.5 units, lifts a resting item toward floatY + 1.5.
	/// </summary>
	public void updateGlowHover(){
		if (CraftingScreen.current != null) { return;}
		if (definition.glow > 0) {
			Camera cam = CachedAccess.mainCamera;
			Vector3 pos = Input.mousePosition;
			// With a camera facing along +z, this depth puts the mouse's world point at z = 10,
			// which is the default item depth from depth().
			pos.z = -CachedAccess.mainCamera.transform.position.z + 10;
			var worldPos = cam.ScreenToWorldPoint(pos);
			float dist = Vector3.Distance (worldPos, transform.position);
			
			if (rigidbody == null) {return;}
			if (_rigidbody.isKinematic){return;}
			
			Color color = Color.white;
			Material mat = backing.renderer.material;
			
			// Items attached to a parent show no glow at all.
			if (transform.parent != null) {
				mat.SetColor("_TintColor",new Color(0, 0, 0, 0));
				return;
			}
			// Alpha falls linearly with distance: 0.5 at distance 0, 0.25 at 2.5, and 0 at 5 or
			// more.
			if (dist > 5) {
				color.a = 0;
			} else {
				color.a = (1- dist/5) * 0.5f;
			}
			if (inInventory() || dragging) {
				color.a = 0;
			}
			if (isReallyDragging()) {
				// A real drag clears the rest height, so no lift happens until the item is set
				// down and a new height is recorded.
				floatY = -9999999;
			}
			if (dist < 2.5f){
				if (floatY > -9999 && !isReallyDragging()){
					// Rises 0.1 per fixed step with its velocity zeroed, and is clamped to 1.5
					// above the recorded rest height.
					transform.position += Vector3.up * 0.1f;
					_rigidbody.velocity = Vector3.zero;
					
					if (transform.position.y > floatY + 1.5f){
						Vector3 pos2 = transform.position;
						pos2.y = floatY + 1.5f;
						transform.position = pos2;
					}
				}
			} else {
				// Only when the mouse is farther than 2.5 away and the item stands on ground does
				// its current height become the new rest height.
				if (standingOnGround() && !isReallyDragging()){
					floatY = transform.position.y;
				}
			}
			
			if (inInventory()) {
				color.a = 0;
			}
			
			color.r = 1;
			color.g = 1;
			color.b = 1;
			mat.SetColor("_TintColor", color);
			backing.renderer.material = mat;
			backing.transform.position = transform.position + Vector3.forward * 0.25f;
		}
	}
	
	/// <summary>
	/// Applies buoyancy, water drag and drift, but never to the player or while a crafting screen
	/// is open; a real drag always ends with drag 0.
	/// </summary>
	void FixedUpdate(){
		updateGlowHover ();

		if (CraftingScreen.current != null) {return;}
		if (hasProperty("Player")){return;}
		Rigidbody r = _rigidbody;
		if (r == null) {return;}
		if (shouldFloat()) {
			float underWater = underWaterAmount ();
			// When a property asks the item to float but its bounds sit above the water line, the
			// full buoyant force is used.
			if (underWater < 0.01f){
				underWater = 1;
			}
			// Buoyancy is submerged fraction × mass × g / density. With mass 2, density 1 and full
			// submersion it equals the weight; with density 2 it is half the weight, so the item
			// sinks.
			Vector3 force = underWater * -Physics.gravity * r.mass / definition.density;
			// With definition.density 0 and a gravity with no x part, x becomes 0/0 = NaN, and the
			// step ends before any force or drag is set.
			if (float.IsNaN(force.x)){return;}
			
			float dragExtra = r.velocity.magnitude;
			if (definition.shouldFloatInWater) {
				// The force is split into two halves applied one unit to the left and one unit to
				// the right of the position.
				r.AddForceAtPosition (force / 2.0f, transform.position + Vector3.left);
				r.AddForceAtPosition (force / 2.0f, transform.position + Vector3.right);
			}
			r.drag = definition.drag;
			
			if (underWaterAmount () > 0 && dragExtra > 0){
				// Partly or fully submerged items add their current speed to the base drag; base
				// drag 0.5 at speed 3 gives 3.5.
				r.drag = dragExtra + definition.drag;

			}
			if (Level.current.waterDrift != 0){
				// Pushes along +x in proportion to level drift × the item's multiplier × submerged
				// fraction × 10.
				r.AddForce (Level.current.waterDrift * definition.driftMultiplier * underWaterAmount() * Vector3.right * 10);
			}
		} else {
			r.drag = definition.drag;

		}
		if (isReallyDragging()){
			r.drag = 0;
		}
	}
	
	public bool positionUnderwater(Vector3 pos){
		float level = WaterController.current.levelFor (pos.x);
	
			return pos.y < level;
		
	
	}
	
	/// <summary>
	/// Returns how far below the water surface the point is, clamped to 0–1. Water level 5 and y
	/// 4.6 give 0.4; any point above the surface gives 0.
	/// </summary>
	public float positionUnderwaterAmount(Vector3 pos){
		float level = WaterController.current.levelFor (pos.x) - pos.y;
		if (level < -1) {
			level = -1;
		}
	
		if (level < 0){
			level = 0;
		}
		
		if (level > 1){
			level = 1;
		}
		return level;
		
	
	}
	
	/// <summary>
	/// Fraction of the cached bounds' height below the water level at the item's x.
	/// </summary>
	public float underWaterAmount(){
		//  1 = under
		// 0  = above
		if (_rigidbody == null) {
			return 0;
		}
		var	rigidBodyBounds = CachedBounds.getBounds (gameObject);
		
		// Bounds reaching more than 10 below the position cause the cache to be reset, though this
		// call still uses the bounds it has already read.
		if (rigidBodyBounds.min.y < gameObject.transform.position.y - 10){
			CachedAccess.reset (gameObject);

		}
		float level = WaterController.current.levelFor (transform.position.x);
		if (rigidBodyBounds.max.y < level){
			return 1;
		}
		
		if (rigidBodyBounds.min.y > level) {
			return 0;
		}
		
		// Bounds from y 2 to 4 with water at 3 give (3 − 2) / (4 − 2) = 0.5.
		return (level - rigidBodyBounds.min.y) / (rigidBodyBounds.max.y - rigidBodyBounds.min.y);
	}

	/// <summary>
	/// True if any property asks the item to float, or if the position is below the water level.
	/// </summary>
	public bool shouldFloat(){
		for (int i = 0; i < propertyArray.Length; i++) {
			if (propertyArray[i].shouldFloat ()){
				return true;
			}
		}
		
		return transform.position.y < WaterController.current.levelFor (transform.position.x);
	}

	/// <summary>
	/// Unregisters the item and lets each property run its removal; OnDestroy then disposes of the
	/// label, backing and display when Unity destroys the object.
	/// </summary>
	public void destroy(){
		if (allItems.Contains(this)){
			allItems.Remove (this);	
		}
		foreach (ItemProperty prop in properties){
			prop.removed ();
		}
		Destroy(gameObject);
		
	}
	
	public string mouseOverCursor(){
		if (hasProperty ("Tree")) {
						return "cursor-shake";
				}
		if (dragUsingPhysics()){
			return "cursor-push";
		}
		return "cursor-hand";
	}
	
	/// <summary>
	/// Runs once, when a press first becomes a real drag.
	/// </summary>
	private void startDrag(){
		
		if(inInventory()){
			// An inventory item is moved from its on-screen slot position into the world plane at
			// z = 10, using the same depth rule as the glow hover, and is then taken out of its
			// slot.
			Vector3 pos = CachedAccess.mainCamera.WorldToScreenPoint (transform.position);
			pos.z = -CachedAccess.mainCamera.transform.position.z + 10;
			transform.position = CachedAccess.mainCamera.ScreenToWorldPoint(pos);
			setSlot (null);
		}

		if (definition.startDragSound != string.Empty) {
			Audio.playSound (definition.startDragSound, gameObject);
		}
		// This is checked before kinematicUntilDragged is cleared below, so the pull-out sound
		// still plays for an item that was held kinematic only until its first drag.
		if (definition.pullOutSound != string.Empty && kinematic()) {
			Audio.playSound (definition.pullOutSound, gameObject);
		}
		
		// Clearing this lets kinematic() return false, so the next updateRigidbody makes the body
		// dynamic.
		definition.kinematicUntilDragged = false;
		if (definition.pickupSound != string.Empty) {
			Audio.playSound (definition.pickupSound, this);
		}
		
		dragging = true;
		currentDragging = this;
		
		if (CraftingScreen.current != null) {
			CraftingScreen.current.startDrag(this);
		}

	}

	/// <summary>
	/// Runs both load hooks on every property after a saved item has been restored.
	/// </summary>
	public void deserialized(){
		foreach (ItemProperty prop in properties){
			prop.deserialized ();
			prop.addedOrUnserialized();
		}
	}
	
	/// <summary>
	/// Items held by a joint never open the right-click action. A live animal allows it only if it
	/// is draggable while alive or is the player's own item.
	/// </summary>
	public bool canRightClick(){
		if (hasJoint()){
			return false;
		}
		if (getProperty ("Animal") != null && !dead()) {
			
			ItemPropertyAnimal animal = getProperty ("Animal") as ItemPropertyAnimal;
			if (animal.draggableWhenAlive){
				return true;
			}
			return (Player.current.item == this);
		}
		return true;
	}
	
	/// <summary>
	/// Gate for starting a drag: only one item may drag at a time, kinematic definitions move only
	/// in the construction screen, and the crafting and construction screens add their own rules.
	/// </summary>
	private bool canDrag(){

		
		if (draggingCount() > 0) {
			return false;
		}

		if (ConstructionScreen.current == null && definition.kinematic){
			return false;
		}
		if (CraftingScreen.current != null) {
			if (!canDragInCraftingScreen()){
				return false;
			}
			return true;
			
		}
		
		if (ConstructionScreen.current != null) {
			if (!canDragInConstructionScreen()){
				Debug.Log ("cant dragi n constr");
				return false;
			}
			
		}
		// Last check: refuses when the player stands on this item or on anything touching it
		// through a chain of contacts.
		indirectPlayerMap = new Dictionary<Item, bool> ();
		if (indirectlyCollidesWithPlayer(true)){
			return false;
		}
		return true;
	}



	/// <summary>
	/// Recursive search through touching items. Pass true only on the outer call, so the visited
	/// map is reset once per search; every item reached shares it.
	/// </summary>
	public bool indirectlyCollidesWithPlayer(bool initial){
		
		if (initial) {
			indirectPlayerMap.Clear ();
		}
		
		// The player-standing test comes before the visited test, so an already-visited item still
		// reports a direct hit.
		if (Player.current.standingOnGameObject != null && Player.current.standingOnGameObject == gameObject){
			return true;
		}
		if (indirectPlayerMap.ContainsKey (this)){
			return false;
		}
		indirectPlayerMap [this] = true;
		// If A touches B and the player stands on B, then A's search reaches B through A's
		// collisions and returns true.
		foreach (Collision col in collisions.Values){
			if (col == null){continue;}
			if (col.collider == null){continue;}
			GameObject gobj = col.gameObject;
			
			if (gobj.GetComponent("Item") != null){
				Item item = gobj.GetComponent ("Item") as Item;
				// The neighbour searches on with this search's visited map.
				item.indirectPlayerMap = indirectPlayerMap;
				if (item.indirectlyCollidesWithPlayer(false)){
					return true;
				}
			}
		}
	
		return false;
	}

	public Item getParentItem(){
		if (transform.parent == null) {
			return null;
		}
		GameObject parent = transform.parent.gameObject;
		return parent.GetComponent ("Item") as Item;
	}

	public bool canDragInConstructionScreen(){
		foreach (ItemProperty prop in properties){
			if (!prop.canDragInConstruction ()){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// True for inventory items and crafting-screen contents, and otherwise inherited up the parent
	/// chain, so a part of a contained item can also be dragged.
	/// </summary>
	public bool canDragInCraftingScreen(){
		if (inInventory()) {
						return true;
				}
		if (CraftingScreen.containsItem (this)){
			return true;
		}
		return getParentItem() != null && getParentItem().canDragInCraftingScreen();
	}
	
	public bool ignorePlayerCollision(){
		if (definition.ignoreCollisionWithPlayer) {
						return true;
				}
		if (inInventory ()) {
						return true;
				}
		return false;
	}

	/// <summary>
	/// Membership is looked up by definition.id in the shared inventory dictionary, not by object
	/// reference.
	/// </summary>
	public bool inInventory(){
		return Inventory.itemDictionary.ContainsKey (definition.id);
	} 
	
	/// <summary>
	/// Linear scan of the registry that returns the first item with a matching id, or null.
	/// </summary>
	public static Item getItemById(string id){
		foreach (Item i in allItems) {
						if (i.definition.id == id) {
								return i;
						}
				}
		
		return null;
	}
	
	/// <summary>
	/// Counts the dragging flag, so a press that is still below the click length already blocks
	/// other items.
	/// </summary>
	public static int draggingCount(){
		int cnt = 0;
		foreach (Item i in allItems) {
			if (i.dragging){
				cnt++;
			}
		}
		return cnt;
	}
	
	/// <summary>
	/// On press, starts a tentative drag over this item and records the grab offset. On release,
	/// ends it, and if it was a real drag, drops the item into the inventory under the mouse.
	/// </summary>
	public void updateStartDragging(){
		if (Input.GetMouseButton (0)) {
			
			if (MouseOver () && !dragging && draggable && canDrag()) {
				dragging = true;
				Vector3 mousePos = Input.mousePosition;
				// The z distance from the camera makes ScreenToWorldPoint land on the item's own
				// depth plane.
				mousePos.z = transform.position.z - CachedAccess.mainCamera.transform.position.z;
				dragOffset = CachedAccess.mainCamera.ScreenToWorldPoint(mousePos);
				dragOffset -= transform.position;
				if (inInventory()){
					dragOffset = Vector3.zero;
				}
			}
		} else if (!Input.GetMouseButton(0)){
			if (dragging){
				dragging = false;
			}
			// draggingTicks still holds the previous frame's count here, so a drag that has just
			// been released still counts as real; updateDragging then resets the count in its
			// no-drag branch.
			if (isReallyDragging()) {
				if (definition.pickupSound != string.Empty){
					Audio.playSound(definition.pickupSound, this);
				}
				
				dragging = false;
				bool any = false;
				foreach (Inventory i in Inventory.all) {
					if (i.MouseOver()){
						// Over an inventory that cannot take the item, the current slot is kept,
						// and the loop stops at the first inventory under the mouse.
						if (i.itemFits (this)){
							setSlot(i);
						}
						any = true;
						break;
					}
					
				}
				
				// Dropped outside every inventory while not crafting, the item leaves its slot.
				if (CraftingScreen.current == null && !any && slot != null) {
					setSlot(null);
				}
				finishDrag();
				
			}
		}
	}

	public bool isReallyDragging(){
		return draggingTicks >= MouseTools.clickLength;
	}

	/// <summary>
	/// Per-frame drag driver called last in Update. Below MouseTools.clickLength frames the press
	/// is only a click. At exactly that count the drag starts on the parent item (when parented
	/// outside crafting) or on this item. After that, the item is moved by one of three modes each
	/// frame.
	/// </summary>
	public void updateDragging(){
		updateStartDragging();
		
		if (isReallyDragging()) {
			// lastDragging counts frames since the last real drag.
			lastDragging = 0;
		} else
			lastDragging++;
		
		if (dragging) {

			// A drag is cancelled whenever the item touches the player, directly or through other
			// items.
			if (indirectlyCollidesWithPlayer(true)){
				dragging = false;
				return;
			}

			draggingTicks++;
			if (draggingTicks < MouseTools.clickLength){
				return;
			}
			
			if (draggingTicks == MouseTools.clickLength){
				if (transform.parent != null && CraftingScreen.current == null) {
					Item parent = transform.parent.gameObject.GetComponent("Item") as Item;
					parent.startDrag();
					
				} else {
					startDrag();
				}
			}
			
			
			foreach (Inventory i in Inventory.all) {
				if (i.MouseOver()){
					i.speculativePlace(this);
				}
			}
			
			if (definition.dragSound != string.Empty) {
				Audio.setSoundPlaying (definition.dragSound, this, true);
			}
			
			Vector3 mousePos;
			if (CraftingScreen.current != null) {
				mousePos = UITools.mouseUIScreenCoordinates();
			} else {
				mousePos = UITools.mouseGameScreenCoordinates();
			}
			if (ConstructionScreen.current != null) {
				Vector3 pos = mousePos - dragOffset;
				pos.z = depth ();

				if (ConstructionScreen.snapEnabled) {
					// Snaps down to a quarter-unit grid: x 1.37 gives floor(5.48) / 4 = 1.25.
					pos.x = Mathf.Floor (pos.x * 4) / 4;
					pos.y = Mathf.Floor (pos.y * 4) / 4;
				}
				transform.position = pos;
				if (rigidbody != null && !rigidbody.isKinematic) {
					rigidbody.velocity = Vector3.zero;
				}
			} else if (dragUsingPhysics()) {
				// Physics drag pulls toward the mouse with acceleration 400 × offset ×
				// dragPhysicsForce, and the offset is capped by dragPhysicsMax when that vector is
				// non-zero.
				Vector3 diff = mousePos - transform.position;
				if (definition.dragPhysicsMax.magnitude > 0){
					diff = Tools.capVector(diff, definition.dragPhysicsMax);
				}
				Vector3 force = diff * 400 * definition.dragPhysicsForce;
				
				_rigidbody.AddForce(force, ForceMode.Acceleration);
			} else {
				if (_rigidbody != null) {
					_rigidbody.isKinematic = false;
					_rigidbody.velocity = Vector3.zero;
				}
			
				Vector3 pos = mousePos - dragOffset;
				pos.z = depth ();
				
				// Normally the body is pulled toward the target; in the crafting screen, when
				// offMap() is true, or just after a level switch, it is placed at the target
				// directly.
				if (CraftingScreen.current == null && !offMap() && !justSwitchedLevels()){
					GameObjectTools.dragTowardsRigidbody (gameObject, pos, definition.mass);
				} else {
					transform.position = mousePos - dragOffset;
				}
				
				Vector3 newPos = transform.position;
				newPos.z = depth();
				transform.position = newPos;

				snapHelper.updateSnap();
			}
			
		} else {
			draggingTicks = 0;
			if (definition.dragSound != null) {
				Audio.setSoundPlaying (definition.dragSound, this, false);
			}
		}
	}
	
	/// <summary>
	/// True while Player.current.lastSwitchedLevels is below 5.
	/// </summary>
	public bool justSwitchedLevels(){
		return Player.current.lastSwitchedLevels < 5;
	}
	
	/// <summary>
	/// Parented items lose their own Rigidbody. A top-level item either adopts an existing body or
	/// gets a new one with the definition's constraints.
	/// </summary>
	public void setupRigidbody(){
		if (transform.parent != null) {
			
			
			if (_rigidbody != null){
				Destroy(_rigidbody);
			}
		} else {
			if (_rigidbody == null){
				if (rigidbody != null){
					_rigidbody = rigidbody;
					Debug.Log("Error on Rigidbody cache!");
				} else {
					_rigidbody = gameObject.AddComponent("Rigidbody") as Rigidbody;
					Item.setupRigidbodyConstraints(gameObject, definition.constrainPosition, definition.constrainRotation);
				}
			}
		}
	}
	
	public bool offMap(){
		return Level.current.blockMap.anythingAtWorldSpace(transform.position.x, transform.position.y);
	}
	
	/// <summary>
	/// Items switch to the UI layer while a crafting screen is open and back to the normal layer
	/// afterward.
	/// </summary>
	public void updateLayer(){
		int layer = 0;
		if (CraftingScreen.current != null) {
			layer = GameConfig.layerUI;
		} else {
			layer = GameConfig.layerNormal;
		}
		
		if (gameObject.layer != layer) {
			gameObject.layer = layer;
		}
	}
	
	public bool isInventoryDummy(){
		foreach (Inventory slot in Inventory.all) {
			if (slot.dummyItem == this){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A dummy that no inventory slot references any more is flagged; Update destroys it later in
	/// the same frame.
	/// </summary>
	public void updateDummy(){
		if (dummy && !isInventoryDummy()) {
			_shouldRemove = true;
		}
	}

	public bool clicking(){
		return MouseTools.mouseClicking (0) && MouseOver();
	}
	void Update () {

		if (!inInventory()) {
			// Outside the inventory, the item is pushed back to its depth each frame, except for
			// background items and fish.
			if (transform.position.z != depth () && !definition.createInBackground && !hasProperty("AnimalFish")) {
				Vector3 pos = transform.position;
				pos.z = depth();
				transform.position = pos;
			}
		}

		layerHelper.update ();
		updateDummy ();

		if (transform.parent == null && !hasProperty ("Player") && !inInventory ()) {
			Quaternion rot = transform.rotation;
			Vector3 angle = rot.eulerAngles;
			// Tilt is removed only when both x and y lie strictly between 1 and 359 degrees. Euler
			// angles (30, 20, 45) become (0, 0, 45), while (30, 0, 45) are left unchanged.
			if (angle.x < 359 && angle.x > 1 && angle.y < 359 && angle.y > 1) {
				Vector3 euler = transform.rotation.eulerAngles;
				euler.x = 0;
				euler.y = 0;
				transform.eulerAngles = euler;
			}
		}

		// Every 100th tick, logs when the cached body and the component's body differ.
		if (randTicks % 100 == 0) {
			if (_rigidbody != rigidbody){
				Debug.Log("WRONG RIGIDVODTY " + gameObject.name);

			}
		}
		
		updateProperties();
		
		
		if (!CraftingScreen.containsItem (this) && _rigidbody != null){
			Level.current.addWindForce(_rigidbody, definition.windModifier);
		}
		
		updateLayer();
		updateOnScreen();
		if (definition.createRigidbody) {
			setupRigidbody ();
		}
		
		if (backing != null) {
			backing.transform.position = transform.position + Vector3.forward * 0.25f;
		}
		
		updateText();
		updateMouseOver();
		updateRigidbody();
		
		ticks ++;
		randTicks ++;
		if (definition.ambientSound != string.Empty){
			Audio.setSoundPlaying (definition.ambientSound, gameObject, true);
		}
		
		updateIgnoreCollisions ();

		updateScale ();

		if (collider != null) {
			collider.enabled = collisionEnabled();
		}
		
		if (stayStill() &&  _rigidbody != null && !_rigidbody.isKinematic){
			_rigidbody.velocity = Vector3.zero;
		}

		draggable = shouldBeDraggable ();
		if (_rigidbody != null) {
			_rigidbody.useGravity = affectedByGravity ();
		}

		updateRightClick ();
		updateSubItems ();
		// Unity defers Destroy until the end of the frame, so the drag and click code below still
		// runs on a flagged item this frame.
		if (_shouldRemove) {
			destroy ();
		}
		
		updateDragging ();
		// lastClicking counts frames since the last click; a click within 20 frames of the one
		// before it counts as a double click.
		lastClicking++;
		if (clicking()) {
			if (lastClicking < 20) {
				handleDoubleClick();
			}
			lastClicking = 0;
		}
		
		if (Player.current.state == Player.stateUsingItem) {
						// While the player is using an item, the counter jumps to 1000, so the
						// next click cannot complete a double click.
						lastClicking = 1000;
				}
	}
	
	/// <summary>
	/// Writes getScale() to the transform only when it differs, and never for the player; during
	/// crafting only inventory items are rescaled.
	/// </summary>
	public void updateScale(){
		
		if (gameObject == null || this == null) {
						return;
				}
		if (CraftingScreen.current == null || inInventory()) {
			if (!hasProperty("Player") && getScale() != gameObject.transform.localScale){
				_scale = getScale();
				gameObject.transform.localScale = _scale;
			}
		}
	}
	
	/// <summary>
	/// Under the same gate as dragging, a double click moves a world item into the first slot
	/// Inventory.findSlotFor reports, and does nothing when it reports -1.
	/// </summary>
	public void handleDoubleClick(){
		
		if (!canDrag ()) {
			return;
		}
		
		if (Player.current.state == Player.stateUsingItem) {
			return;
		}
		if (definition.ignoreMouse) {
			return;
		}
		if (Player.current.item == this) {
			return;
		}
		if (inInventory ()) {
			return;
		}
		int slot = Inventory.findSlotFor (this);
		if (slot != -1) {
			setSlot (Inventory.all [slot]);
		}
	}
	
	public void updateMouseOver(){
		if (onScreen) {
			mouseOverThisFrame = MouseOver ();
		} else {
			mouseOverThisFrame = false;
		}
		if (mouseOverThisFrame) {
			mouseOverTicks ++;
		} else {
			mouseOverTicks = 0;
		}
	}
	
	/// <summary>
	/// Only the horizontal axis is checked, with a 0.2 margin, so an item at viewport x 1.1 still
	/// counts as on screen at any height.
	/// </summary>
	public void updateOnScreen(){
		Camera cam = CachedAccess.mainCamera;
		Vector3 screenPos = cam.WorldToViewportPoint (transform.position);
		onScreen = true;
		if (screenPos.x < -0.2f) {
			onScreen = false;
		}
		if (screenPos.x > 1.2f) {
			onScreen = false;
		}
	}
	
	/// <summary>
	/// Sets the cursor while hovering. On a right press, each property may handle the click; when
	/// none does and no joint holds the item, the crafting screen opens on the parent item or on
	/// this item.
	/// </summary>
	public void updateRightClick(){
		if (ConstructionScreen.current != null) {
			return;
		}
		if (MouseOver ()) {
			Cursor.image = mouseOverCursor ();
			if ( canRightClick() && Input.GetMouseButtonDown(1)) {
				
				bool create = true;
				// Every handler runs even after one has returned true, and the loop iterates
				// Tools.clone's result rather than the live list.
				foreach (ItemProperty pr in Tools.clone(properties)) {
					if (pr.handleRightClick ()) {
						create = false;
					}
				}
				if (hasJoint()){
					create = false;
				}
				if (create) {
					if (transform.parent != null) {
						CraftingScreen.init(transform.parent.gameObject.GetComponent("Item") as Item);
					} else {
						CraftingScreen.init(this);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Detaches children whose detached flag is set: they are renamed, handed to an open crafting
	/// screen, unparented and made non-kinematic. The cache is then dropped so the next call
	/// rebuilds it.
	/// </summary>
	public void updateSubItems(){
		getSubItems ();
		bool changed = false;
		for (int i = 0; i < _subItems.Length; i++) {
			if (_subItems[i].detached){
				changed = true;
				_subItems[i].go.name = "haxcreated";
				if (CraftingScreen.current != null){
					CraftingScreen.current.addItem(_subItems[i].go.GetComponent ("Item") as Item, false);
				}
				_subItems[i].go.transform.parent = null;
				_subItems[i].go.rigidbody.isKinematic = false;
			}
		}
		
		if (changed){
			_subItems = null;
		}
	}
	
	/// <summary>
	/// Keeps the body's kinematic flag equal to kinematic() and plays the impact sound on landing.
	/// </summary>
	public void updateRigidbody(){
		if (_rigidbody != null) {
			_rigidbody.isKinematic = kinematic();
		}
		if (_rigidbody != null) {
			float yV = _rigidbody.velocity.y;
			// Landing means the last vertical speed was below -0.5, the body has slowed since, and
			// the item stands on ground. The volume is |speed| / 50, so -10 gives 0.2.
			if (lastYVelocity < -0.5 && yV > lastYVelocity && definition.impactSound != string.Empty && standingOnGround()){
				AudioChannel channel = Audio.playSound(definition.impactSound, this);
				channel.setVolume(Mathf.Abs (lastYVelocity) / 50);
			}
			lastYVelocity = yV;
			lastVelocity = _rigidbody.velocity;
		}
	}
	
	
	/// <summary>
	/// Refreshes whether the player collides with this item, on each of the first frames (ticks
	/// below 5) and on every 50th randTick. It does so only once the crafting screen has been
	/// closed for more than 10 and the collider is live.
	/// </summary>
	public void secondaryUpdateIgnoreCollisions(){
		

		if (randTicks % 50 == 0 || ticks < 5) {

			if (CraftingScreen.lastInCraftingScreen > 10 && CraftingScreen.current == null && collider != null && collider.enabled && Player.current.collider != collider) {
				GameObjectTools.IgnoreCollisionNotStupid (collider, Player.current.collider, ignorePlayerCollision ());
			}
			
		}
		
	}
	
	public void updateIgnoreCollisions(){
		
		secondaryUpdateIgnoreCollisions ();

		// ticks is raised earlier in Update, so this runs on the item's second Update. Pairs with
		// items created later are set up on those items' own second frame.
		if (ticks == 2) {
			foreach (Item other in allItems) {
				if (other != null && other != this){
					if (shouldIgnore(other)){
						
						GameObjectTools.ignoreCollisionRecursively(gameObject, other.gameObject);
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Scans every joint property of every item for a joint that sits on this object or connects to
	/// its rigidbody.
	/// </summary>
	public bool hasJoint(){
		if (_rigidbody == null) {
			return false;
		}
		foreach (Item i in allItems) {
			if (i.hasProperty("Joint")){
				ItemPropertyJoint pr = i.getProperty("Joint") as ItemPropertyJoint;
				foreach (JointInformation j in pr.joints){
					if (j.joint != null){
						if (j.joint.gameObject == gameObject || j.joint.connectedBody == gameObject.rigidbody) {
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Sums the severity of every damage property, of any subtype.
	/// </summary>
	public float getDamage(){
		float sum = 0;
		foreach (ItemProperty pr in properties) {
			if (pr is ItemPropertyDamage){
				ItemPropertyDamage dam = (ItemPropertyDamage) pr;
				sum += dam.severity;
			}
		}
		
		return sum;
	}
	
	/// <summary>
	/// Ignoring is symmetric: either definition's ignoreAllCollisions, or any property on either
	/// side that returns true, is enough.
	/// </summary>
	public bool shouldIgnore(Item other){
		if (definition.ignoreAllCollisions || other.definition.ignoreAllCollisions) {
			return true;
		}
		for (int j = 0; j < propertyArray.Length; j++) {
			if (propertyArray[j].ignorePhysics(other)){
				return true;
			}
		}
		for (int j = 0; j < other.propertyArray.Length; j++) {
			if (other.propertyArray[j].ignorePhysics(this)){
				return true;
			}

		}
		return false;
	}
	
	/// <summary>
	/// Outside the crafting screen a dynamic body keeps a quarter of its speed, so 8 units per
	/// second becomes 2.
	/// </summary>
	public void finishDrag(){
		currentDragging = null;
		if (CraftingScreen.current != null) {
			CraftingScreen.current.finishDrag(this);
		} else if (_rigidbody != null && !_rigidbody.isKinematic){
			Vector3 velocity = _rigidbody.velocity;
			velocity /= 4.0f;
			_rigidbody.velocity = velocity;
		}
	}
	
	public bool dragUsingPhysics(){
		return definition.dragUsingPhysics;
	}
	
	/// <summary>
	/// Order: clear the crafting screen's drag record, empty the old slot, fill the new one, store
	/// it. Passing null only empties the current slot.
	/// </summary>
	public void setSlot(Inventory newSlot){
		if (CraftingScreen.current != null) {
			CraftingScreen.current.removeHasDragged(this);
		}
		if (slot != null) {
			slot.removeItem ();
		} 
		if (newSlot != null) {
			newSlot.addItem (this);
		}
		slot = newSlot;
	}
	
	
	/// <summary>
	/// Launches at speed 30 toward the target, flattened to the item's own z; it needs a cached
	/// rigidbody.
	/// </summary>
	public void throwAt(Vector3 position){
		Vector3 pos = transform.position;
		
		position.z = pos.z;
		
		_rigidbody.isKinematic = false;
		_rigidbody.velocity = (position - transform.position).normalized * 30;
	}
	
	/// <summary>
	/// Removes both map keys, then rebuilds the array snapshot after the list changes.
	/// </summary>
	public void removeProperty(ItemProperty property){
		propertyMap.Remove (property.getTypeName ());
		propertyMap.Remove (property.getTypeName ().Replace ("ItemProperty", string.Empty));
		
		properties.Remove (property);
		property.removed ();
		propertyArray = properties.ToArray ();
	}

	public void delayedAddProperty(ItemProperty property){
		if (propertiesToAdd == null) {
			propertiesToAdd = new List<ItemProperty>();
		}
		propertiesToAdd.Add (property);
	}

	/// <summary>
	/// Adds without the added hooks and without a duplicate check; a second property of the same
	/// type overwrites the map keys, though both stay in the list.
	/// </summary>
	public void _addPropertySilently(ItemProperty property){
		properties.Add (property);
		
		property.item = this;
		
		propertyMap [property.getTypeName ()] = property;
		propertyMap [property.getTypeName ().Replace ("ItemProperty", string.Empty)] = property;
		propertyArray = properties.ToArray ();
	}

	public void _addProperty(ItemProperty property){
		_addPropertySilently (property);
		property.added ();
		property.addedOrUnserialized ();
	}
	
	/// <summary>
	/// A property whose type name is already mapped is ignored. New ones get a random tick offset
	/// and are also recorded in definition.properties, so they are saved with the item.
	/// </summary>
	public void addProperty(ItemProperty property){
		if (propertyMap.ContainsKey(property.getTypeName())){
			
			return;
		}
		property.randTicks = UnityEngine.Random.Range (0, 100000);
		_addProperty (property);
		
		definition.properties.Add (property);
	}

	/// <summary>
	/// Type names are joined with no separator.
	/// </summary>
	public string getProperties(){
		string ret = string.Empty;
		foreach (ItemProperty prop in properties) {
			ret += prop.getTypeName();		
		}
		
		return ret;
		
	}
	
	public bool hasProperty(string name){
		
		// "Animal" matches any ItemPropertyAnimal instance, including subclasses whose own names
		// would map under other keys.
		if (name == "Animal") {
			foreach (ItemProperty i in properties){
				if (i is ItemPropertyAnimal){
					return true;
				}
			}
		}
		return propertyMap.ContainsKey(name);
	}
	
	public ItemProperty getProperty(string name){
		
		if (name == "Animal") {
			foreach (ItemProperty i in properties){
				if (i is ItemPropertyAnimal){
					return i;
				}
			}
		}
		
		if (propertyMap.ContainsKey(name)) {
			return propertyMap[name];
		}
		return null;
	}
	
	/// <summary>
	/// Parents the other item under this one and disables its collider.
	/// </summary>
	public void addChild(Item other){
		children.Add (other);
		other.gameObject.transform.parent = transform;
		other.collider.enabled = false;
	}
	
	/// <summary>
	/// Picks the single hovered item. An occupied inventory slot under the mouse wins first.
	/// Outside crafting, or when the hit is not an Item, the root of the hit object's hierarchy is
	/// used. Inside crafting, the hit item itself is used unless it is solid there. With no hit,
	/// the field stays null.
	/// </summary>
	public static void staticallyDetermineMouseOver(){
		staticMouseOver = null;
		foreach (Inventory slot in Inventory.all) {
			if (slot.MouseOver ()) {
				if (slot.getContainedItem() != null){
				
					staticMouseOver = slot.getContainedItem();
					return;
				}
			}
		}
		if (UITools.lastHit == null) {
				return;
		}
		Item hitItem = UITools.lastHit.GetComponent("Item") as Item;
		
		
		bool assignToParent = false;
		if (CraftingScreen.current == null || hitItem == null) {
			assignToParent = true;
		} else if (hitItem.definition.solidInCraftingScreen) {
			assignToParent = true;
		}
		
		if (assignToParent) {
			assignMouseOverToParent(UITools.lastHit);
			return;
		}
		
		staticMouseOver = hitItem;
	}
	
	/// <summary>
	/// Climbs to the top of the hierarchy; the result is null when the root carries no Item.
	/// </summary>
	public static void assignMouseOverToParent(GameObject gobj){
		while (true) {
			if (gobj.transform.parent != null) {
				gobj = gobj.transform.parent.gameObject;
			} else {
				break;
			}
		}
		staticMouseOver = gobj.GetComponent("Item") as Item;
	}
	
	/// <summary>
	/// Mouse-ignoring items are skipped unless the caller overrides that, and background items
	/// never count as hovered.
	/// </summary>
	public bool MouseOver(bool ignoreIgnoreMouse = false){
		if (definition.ignoreMouse && !ignoreIgnoreMouse) {
						return false;
				}

		if (definition.createInBackground) {
			return false;
		}
		return staticMouseOver == this;
	}
	
	public void OnJointBreak() {
	}

	/// <summary>
	/// Loads "objects/" plus the overridden model name from Resources and returns a fresh instance,
	/// or null when nothing loads.
	/// </summary>
	public static GameObject getModelByName(string name){
		
		string modelName = ItemProperties.overrideModel (name);
		
		UnityEngine.Object obj = null;
		try {
			obj = Resources.Load ("objects/" + modelName);
		} catch {
			
		}
		if (obj == null) {
						return null;
				}
		return Instantiate (obj) as GameObject;
	}
	
	/// <summary>
	/// For a part of a larger model, loads the whole parent, detaches the child with the
	/// definition's name and destroys the rest; otherwise, or when no child matches, it loads the
	/// model by its own name.
	/// </summary>
	public static GameObject getModelForDefinition(ItemDefinition def){
		if (def.parentModelForLoading != string.Empty) {
			GameObject parent = Item.getModelByName (def.parentModelForLoading);
			if (parent == null){Debug.Log ("Couldn't find: " + def.name);}
			List<GameObject> children = GameObjectTools.getAllGameObjects(parent);
			foreach (GameObject child in children){
				if (child.name == def.name){
					child.transform.parent = null;
					Destroy (parent);
					return child;
				}
			}
		}
		
		return Item.getModelByName (def.name);
	}
	
	/// <summary>
	/// Rebuilds a saved item: base components first, then transform, layer, kinematic flag and mass
	/// from the definition, then saved properties, collider shape and hierarchy.
	/// </summary>
	public static Item ApplyDefinitionToGameObject(GameObject obj, ItemDefinition def){
		Item item = Item._createItem(obj);
		item.definition = def;
		
		obj.transform.position = def.position;
		obj.transform.localScale = def.scale;
		obj.transform.rotation = def.rotation;
		obj.layer = 25;
		if ((item.definition.kinematic || item.definition.kinematicUntilDragged) && obj.rigidbody != null){
			obj.rigidbody.isKinematic = true;
		}
		if (obj.rigidbody != null) {
			obj.rigidbody.mass = item.definition.mass;
		}
		foreach (ItemProperty pr in def.properties) {
			// A saved wetness takes the place of the one added at creation.
			if (pr is ItemPropertyWetness && item.hasProperty("Wetness")) {
				item.removeProperty(item.getProperty("Wetness"));
			}
			item._addPropertySilently(pr);
		}
		
		if (item.definition.colliderDefinition != null) {
			item.definition.colliderDefinition.apply (item.gameObject);
		}
		
		item.definition.heirachy.apply (item.gameObject);
		return item;
	}
	
	public static Item CreateItemByDefinition(ItemDefinition def){
		GameObject obj = getModelForDefinition (def);
		return ApplyDefinitionToGameObject (obj, def);
	}
	
	/// <summary>
	/// Position locking freezes only z, and rotation locking freezes x and y, leaving motion in the
	/// xy plane with spin about z.
	/// </summary>
	public static void setupRigidbodyConstraints(GameObject obj, bool position, bool rotation){
		
		if (obj.rigidbody != null) {
			obj.rigidbody.constraints = RigidbodyConstraints.None;
			if (position){
				obj.rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;

			}
			if (rotation){
				obj.rigidbody.constraints |= RigidbodyConstraints.FreezeRotationX;
				obj.rigidbody.constraints |= RigidbodyConstraints.FreezeRotationY;
			}
		}
	}
	
	
	/// <summary>
	/// Adds the base components and derives collider and constraint settings from ItemProperties by
	/// object name, then adds the Item itself. Returns null for a null object.
	/// </summary>
	private static Item _createItem(GameObject obj){
		if (obj == null) {
						return null;
				}
		Rigidbody rigidbody = null;
		int throwaway;
		
		
		
		// Objects whose names parse as integers never get a rigidbody here.
		if (!int.TryParse (obj.name, out throwaway) && ItemProperties.shouldCreateRigidbody(obj.name)) {
			rigidbody = obj.AddComponent ("Rigidbody") as Rigidbody;
		}
		
		obj.AddComponent ("WaterObject");
		
		List<GameObject> allChildren = GameObjectTools.getAllGameObjects(obj);
		foreach (GameObject childObj in allChildren){
			// Child renderers whose names contain "hide" are switched off.
			if (childObj.name.Contains("hide") && childObj.renderer != null){
				childObj.renderer.enabled = false;
			}
		}

		int mode = ItemProperties.getCollisionMode (obj.name);

		if (ItemProperties.shouldCreateCollider (obj.name)) {
		// Mode 0 makes a box, 1 a sphere and 3 a mesh collider; the sizes are scaled by
		// collisionSize when properties exist.
		if (mode == 0) {
			if (obj.GetComponent ("BoxCollider") == null) {
					obj.AddComponent ("BoxCollider");
				}
				BoxCollider bc = obj.GetComponent ("BoxCollider") as BoxCollider;
				bc.center = obj.transform.position - CachedBounds.getBounds(obj).center;
			if (ItemProperties.getProperties(obj.name) != null){
					ItemProperties props = ItemProperties.getProperties(obj.name);
					bc.size *= props.collisionSize;
				}


			if (ItemProperties.getProperties(obj.name) != null){
				ItemProperties props = ItemProperties.getProperties(obj.name);
				if (props.fitCollisionToChildren){
					Bounds m = CachedBounds.getBounds (obj.gameObject);
					bc.center = m.center;
					Vector3 size = m.max - m.min;
						// Fitting to children halves the height and depth of the bounds, so bounds
						// of 2 × 4 × 2 give a 2 × 2 × 1 box.
						size.y = size.y / 2;
						size.z = size.z/2;
					bc.size = size;
				}
			}
			} else if (mode == 1){
				SphereCollider sc = obj.AddComponent("SphereCollider") as SphereCollider;
				
				if (ItemProperties.getProperties(obj.name) != null){
					sc.radius *= ItemProperties.getProperties(obj.name).collisionSize;
				}
			} else if (mode == 3){
				obj.AddComponent ("MeshCollider");
			}
		}
		obj.AddComponent ("Item");
		Item item = obj.GetComponent ("Item") as Item;
		
		item._rigidbody = rigidbody;
		
		item.name = obj.name;
		
		// Every new item starts with a wetness property; ApplyDefinitionToGameObject replaces it
		// with a saved one.
		item.addProperty(new ItemPropertyWetness());
	
		if (obj.rigidbody != null) {


			ItemProperties thisProps = ItemProperties.getProperties(obj.name);
			if (thisProps != null) {
				item.definition.constrainRotation = thisProps.constrainRotation;
				item.definition.constrainPosition = thisProps.constrainPosition;
			}
		
			Item.setupRigidbodyConstraints(obj, item.definition.constrainPosition, item.definition.constrainRotation);
			
		}

		// The scale the model was built at becomes the defined scale that getScale and updateScale
		// restore.
		item.definition.scale = item.gameObject.transform.localScale;
		if (obj.collider != null && obj.collider != Player.current.gameObject.collider) {
			Physics.IgnoreCollision(Player.current.gameObject.collider, obj.collider);
		}
		return item;
	}
	
	/// <summary>
	/// Records the parent's name so that getModelForDefinition can later load the part from its
	/// parent model.
	/// </summary>
	public static Item CreateItemFromExisting(GameObject obj){
		Item item = CreateItem (obj);
		if (item.transform.parent != null) {
			item.definition.parentModelForLoading = item.transform.parent.name;
		}
		item.definition.name = obj.name;
		return item;
	}
	
	/// <summary>
	/// Builds the base item, applies its named properties, then sets the kinematic state and the
	/// collider offset and scale from the resulting definition.
	/// </summary>
	public static Item CreateItem(GameObject obj){
		
		
		
		Item item = _createItem (obj);
		
		
		ItemProperties.applyProperties (item, obj.name);
		
		if ((item.definition.kinematic || item.definition.kinematicUntilDragged) && item._rigidbody != null){
			item._rigidbody.isKinematic = true;
		}


		GameObjectTools.setColliderCenter (item.gameObject.collider, item.definition.collisionOffset);

		GameObjectTools.setColliderScale (item.gameObject.collider, item.definition.collisionScale);
		
		return obj.GetComponent ("Item") as Item;
		
	}
	
	public static Item CreateItem(GameObject obj, float x, float y){
		Item item = Item.CreateItem (obj);
		item.gameObject.transform.position = new Vector3(x, y, 10.0f);

		return item;
	}
	
	public static Item CreateItem(string modelName, float x, float y){
		if (ItemProperties.getProperties (modelName) != null) {
			ItemProperties props = ItemProperties.getProperties(modelName);
			if (props.variations != null){
				// A random variation replaces the requested name; the variation's name, not the
				// overridden one, becomes the object's name.
				modelName = props.variations[UnityEngine.Random.Range (0, props.variations.Length)];
				Debug.Log ("reset to: " + modelName);
			}
		}
		
		string newName = ItemProperties.overrideModel (modelName);
		UnityEngine.Object obj = null;
		try {
			obj = Resources.Load ("objects/" + newName);
		} catch {
			
		}
		if (obj == null) {
						return null;
				}
		GameObject instance = Instantiate (obj) as GameObject;
		

		instance.name = modelName;
		instance.layer = 25;
		Item item = CreateItem (instance, x, y);
		// A defined ground rotation other than (270, 0, 0) is applied; otherwise the model's own
		// rotation is stored as the ground rotation.
		if (item.definition.defaultGroundRotation != new Vector3 (270, 0, 0)) {
						item.transform.eulerAngles = item.definition.defaultGroundRotation;
				} else {
					item.definition.defaultGroundRotation = item.transform.eulerAngles;
				}
		if (item.definition.randomRotation) {
			item.transform.Rotate (new Vector3 (0, 0, UnityEngine.Random.Range (0f, 360f)));
		}
		item.name = modelName;
		if (item.definition.createInBackground) {
			Vector3 pos = instance.transform.position;
			// The integer overload of Random.Range excludes its maximum, so background items land
			// at z from 100 to 299.
			pos.z = UnityEngine.Random.Range(100, 300);
			instance.transform.position = pos;
		}
		if (item._rigidbody != null) {
			item._rigidbody.mass = item.definition.mass;
		}
		item.definition.heirachy.setup (item.gameObject);
		return item;
	}
	
	/// <summary>
	/// Caches only direct children that carry an Item; deeper descendants are not included.
	/// </summary>
	public SubItemInformation[] getSubItems(){
		if (_subItems != null) {return _subItems;}
		List<SubItemInformation> info = new List<SubItemInformation>();
		for (int i = 0; i < transform.childCount; i++) {
			GameObject sub = transform.GetChild(i).gameObject;
			if (sub.GetComponent("Item") != null){
				
				SubItemInformation subInfo = new SubItemInformation();
				subInfo.go = sub;
				info.Add(subInfo);
			}
		}
		
		_subItems = info.ToArray ();
		return _subItems;
	}
	
	public bool stayStill(){
		return !affectedByGravity();
	}
	
	/// <summary>
	/// Restores the transform to the defined scale, which undoes any inventory fit, before
	/// capturing position, rotation, collider shape and hierarchy for saving.
	/// </summary>
	public void readyDefinitionForSerialization(){
		transform.localScale = definition.scale;
		definition.position = transform.position;
		definition.rotation = transform.rotation;
		definition.colliderDefinition = ColliderDefinition.getDefinition (gameObject);
		
		definition.heirachy.reconcileForSaving (gameObject);
	}
	
	/// <summary>
	/// Both checks only log, and serialization still proceeds.
	/// </summary>
	public string serialize(){
		
		if (definition.name == "empty") {
			Debug.Log ("Error: item does not have definition: " + name);
		}
		if (!ItemProperties.defaults.ContainsKey(definition.name)){
			Debug.Log ("Hibernating item: " + definition.name + " but it's not found!");
		}
		readyDefinitionForSerialization();
		
		
		return Serialization.serialize(definition);
		
	}
	
	public bool affectedByGravity(){
		if (CraftingScreen.current != null) {return false;}
		return definition.affectedByGravity;
	}
	
	public bool shouldBeDraggable(){
		if (!definition.draggable) {
						return false;
				}
		if (forceNotDraggable){
			return false;
		}

		if (hasProperty ("Player")) {
						return false;
				}
		return true;
	}
	
	/// <summary>
	/// Collision is also turned off for the player's current item whenever no crafting screen is
	/// open.
	/// </summary>
	public bool collisionEnabled(){
		if (!definition.colliderEnabled) {
			return false;
		}
		if (!_collisionEnabled) {
			return false;
		}
		
		if (Player.current.getCurrentItem() == this && CraftingScreen.current == null) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Checks in priority order: the modification screen (except for the player), a parent, any
	/// property, forceKinematic, and finally the definition flags.
	/// </summary>
	public bool kinematic(){
		if (ModificationScreen.current != null && Player.current.item != this) {
			return true;
		}
		
		if (transform.parent != null) {
			return true;
		}
		for (int i = 0; i < propertyArray.Length; i++){
			if (propertyArray[i].isKinematic ()){
				return true;
			}
		}
		if (forceKinematic) {
			return true;
		}
		return definition.kinematic || definition.kinematicUntilDragged;
	}
	
	
	/// <summary>
	/// The default depth is 10 unless zdepth is set. Parented items, and items with a
	/// depth-ignoring property, keep their current z, so Update's depth correction changes nothing
	/// for them. Crafting-screen items sit at the camera's z plus craftingScreenDepth.
	/// </summary>
	public float depth(){
		float ret = 10.0f;
		if (definition.zdepth != 10.0f){
			ret = definition.zdepth;	
		}
		
		if (transform.parent != null) {
			return transform.position.z;
		}
		
		foreach (ItemProperty property in properties) {
			if (property.ignoreDepth()){
				return transform.position.z;
			}	
		}
		
		if (CraftingScreen.current != null) {
			bool inScreen = slot != null;
			if (CraftingScreen.current != null && CraftingScreen.current.hasItem(this)){
				inScreen = true;
			}
			if (currentDragging == this){
				inScreen = true;
			}
			if (inScreen){
				return CachedAccess.mainCamera.transform.position.z + definition.craftingScreenDepth;
			}
		}
		return ret;	
	}
	
	public bool hasSpecificProperty(ItemProperty ip){
		foreach (ItemProperty p in properties) {
			if (p == ip) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Overwrites the severity with the amount before applying.
	/// </summary>
	public void damage(ItemPropertyDamage dam, float amount){
		dam.severity = amount;
		damage (dam);
	}
	
	public void damage(ItemPropertyDamage dam){
		if (this == Player.current.item) {
			// A modification screen pauses harm to the player, but not the sickness of what the
			// player drinks there (ItemPropertyContainer).
			if (ModificationScreen.current != null && !(dam is ItemPropertyDamageSick)){
				return;
			}
			if (MainMenu.gameContext == "housing"){
				return;
			}
		}

		// Severity above 1 flashes red at severity / 20 (10 gives 0.5) with a minor sound; above
		// 20 a major sound plays instead. The integer Random.Range picks variant 0 to 3.
		if (!CameraControl.current.isFading () && hasProperty ("Player")) {
						if (dam.severity > 1) {
								CameraControl.current.flash ("damage", Color.red, dam.severity / 20);
						}
						if (dam.severity > 20) {
								Audio.playSound ("player_injure_major_0" + UnityEngine.Random.Range (0, 4), gameObject);
						} else if (dam.severity > 1) {
								Audio.playSound ("player_injure_minor_0" + UnityEngine.Random.Range (0, 4), gameObject);
						}
				}
		
		
		// Damage of a type already present is merged into the existing property; otherwise it is
		// queued and joins only on the next updateProperties, though damaged() still runs on every
		// current property now.
		if (hasProperty(dam.getTypeName())) {
			ItemPropertyDamage dam2 = (ItemPropertyDamage) getProperty(dam.getTypeName());
			dam2.applyDamage(dam);
		} else {
			delayedAddProperty(dam);
		}
		foreach (ItemProperty pr in properties) {
			pr.damaged();
		}
	}
	
	/// <summary>
	/// Adds an empty construction joint property the first time it is asked for.
	/// </summary>
	public ItemPropertyConstructionJoint getConstructionJoint(){
		if (!hasProperty ("ConstructionJoint")) {
			addProperty(new ItemPropertyConstructionJoint());
		}
		return getProperty ("ConstructionJoint") as ItemPropertyConstructionJoint;
	}
	
	/// <summary>
	/// Uses the same scan as hasJoint but collects every matching joint instead of stopping at the
	/// first.
	/// </summary>
	public JointInformation[] getJoints(){
		List<JointInformation> jointInfo = new List<JointInformation>();
		foreach (Item i in allItems) {
			if (i.hasProperty("Joint")){
				
				ItemPropertyJoint pr = (ItemPropertyJoint) i.getProperty("Joint");
				foreach (JointInformation j in pr.joints){
					if (j.joint != null){
						if (j.joint.gameObject == gameObject || j.joint.connectedBody == gameObject.rigidbody) {
							jointInfo.Add (j);
						}
					}
				}
			}
		}
		return jointInfo.ToArray();

	}
}
