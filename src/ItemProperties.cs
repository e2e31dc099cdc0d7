/*
 * Builds a static table of named item presets, fills each with physics, sound, display and
 * behaviour settings plus a list of behaviour property objects, and applies a preset to a live
 * Item on request. The init method builds the whole table once, through create and the helper
 * builders, then adds a background copy of every entry and fills in defaults such as collision
 * scale, display name and material. Presets are created in sequence: create registers an entry and
 * makes it the static current, and addProperty always appends to current, so property calls must
 * follow the create they belong to. The lookup methods call init lazily and strip clone and
 * bracket decoration from names before they look anything up. applyProperties then randomizes
 * scale, sets rigidbody values, copies public fields by reflection into the item's definition and
 * attaches clones of the preset's properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One preset per item name. Every public field except properties is copied by name into a matching
/// public field of ItemDefinition in applyProperties, so a new field here reaches items only if
/// ItemDefinition declares a field with the same name.
/// </summary>
public class ItemProperties
{
	/// <summary>
	/// Entry that addProperty appends to. create sets it to the entry it returns, and init
	/// reassigns it by hand where it edits an entry that was not created last.
	/// </summary>
	static public ItemProperties current;
	
	/// <summary>
	/// Behaviour properties cloned onto an item by applyProperties. create always seeds it with the
	/// entry's wetness property, so it is never empty.
	/// </summary>
	public List<ItemProperty> properties = new List<ItemProperty>();
	/// <summary>
	/// Collision code read back through getCollisionMode; init uses 1 for static collisions and 2
	/// for none, and the default 0 is also what getCollisionMode returns for an unknown name.
	/// </summary>
	public int collisionMethod;
	/// <summary>
	/// Overwritten per preset in init; the default 1 stays for any preset that does not set it.
	/// </summary>
	public float collisionSize = 1.0f;
	/// <summary>
	/// Written to the rigidbody's drag by applyProperties when the item has a rigidbody.
	/// </summary>
	public float friction = 0.05f;
	/// <summary>
	/// Written to the rigidbody's angularDrag by applyProperties.
	/// </summary>
	public float angularFriction = 0.5f;
	public string name;
	public string displayName = string.Empty;
	public string displayDescription = string.Empty; // description shown in-game
	public string impactSound = string.Empty;
	public string dragSound = "drag_item";
	public string startDragSound = string.Empty;
	public string destroySound = string.Empty;
	public string ambientSound = string.Empty;
	public string pickupSound = string.Empty;
	public string hitSound = string.Empty;			// sound when hit at high speed
	public string breakSound = string.Empty;		// sound when broken apart
	public string pullOutSound = string.Empty;
	/// <summary>
	/// Per-axis lower bound of the random scale picked in applyProperties; with both bounds at
	/// Vector3.one the scale is fixed.
	/// </summary>
	public Vector3 scaleVariationLow = Vector3.one;
	public Vector3 scaleVariationHigh = Vector3.one;
	public float scaleMultiplier = 1.0f; // such as food, to make stuff bigger
	/// <summary>
	/// Base mass; applyProperties multiplies it by the magnitude of the randomized scale vector, so
	/// a unit scale gives about 1.732 times this value.
	/// </summary>
	public float mass = 1.0f;
	public bool carryExclusive = false;
	public bool ignoreCollisionWithPlayer = true;
	public bool mouseLook = false; // if item has this set to true, it will use a mouse look
	public bool dragUsingPhysics = false; // if set to true, will use non-linear method for dragging
	public Vector3 idleRotation = Vector3.zero;
	/// <summary>
	/// Carry mode constant from ItemDefinition; presets set it to the none, right hand or front
	/// constants.
	/// </summary>
	public int carryMode = ItemDefinition.carryModeNone;
	public bool randomRotation = false; // every time a copy of this object is created, random rotation is ADDED
	public float carrySpeed = 1;
	public Vector3 collisionOffset = Vector3.zero;
	public Vector3 collisionScale = Vector3.one;
	public Vector3 carryOffset = Vector3.zero;
	public Vector3 carryRotation = Vector3.zero;
	public float density = 1;
	public int glow = 0; // enum, 0 = never, 1 = in dark, 2 = always
	public bool kinematicUntilDragged = false;
	public bool kinematic = false;
	public int useLength = 30; // frames
	public int useTrigger = 15;
	public bool createInBackground = false; // create gameobject and components, just don't show. set by copying by property create function.
	public bool ignoreAllCollisions = false;
	public bool colliderEnabled = true;
	public Vector3 defaultGroundRotation = Vector3.zero; // items can be on the ground already. when this happens define a default rotation for them too
	public string modelOverride = string.Empty; // override model names for when prefab has a different name to model
	/// <summary>
	/// Null by default; addVariations starts it from an empty array before appending.
	/// </summary>
	public string[] variations;
	public bool fitCollisionToChildren = false; // if set, the rigidbody + visuals are scaled in the editor, but the collider is not. the collider is scaled to encapsulate all children after this
	public float drag = 0;
	public Color baseColor = new Color(0.5882353f, 0.5882353f, 0.5882353f, 1.0f);
	public string useAnimation = string.Empty;
	public string idleAnimation = string.Empty;
	public bool faceMouse = false; // if true, makes item face mouse cursor while dragged
	public bool createRigidbody = true;
	public bool createCollider = true;
	public bool draggable = true;
	public bool ignoreMouse = false;
		public bool metaObject = false; // wont be shown in editor dragging

	/// <summary>
	/// Lower bound of how many copies a creation makes; grass and driftwood use 1 to 3.
	/// </summary>
	public int creationCountLow = 1; // when object (which has this property) is created by code, it will be called multiple times for more ornate objects
	public int creationCountHigh = 1;
	public Vector3 creationOffsetLow = Vector3.zero; // each....
	public Vector3 creationOffsetHigh = Vector3.zero;
	public string material = string.Empty;
	public bool affectedByGravity = true;
	public string carryHandle = "carryhandle"; // handle which item moves to when carried
	public float windModifier = 1;
	public bool constrainPosition = true;
	public bool constrainRotation = true;
	public float driftMultiplier = 1; // if an animal has this object, it will take drift modifier

	/// <summary>
	/// Same object as the wetness entry create puts in properties, so editing it through this field
	/// changes the property that gets cloned onto items.
	/// </summary>
	public ItemPropertyWetness wetness;

	public int inventorySlots = 1; // number of inventory slots this object takes up

	public float craftingScreenScaleMultiplier = 1; // <1 is smaller, >1 is bigger
	public string craftScreenSwapout = string.Empty; // for instance carcasses change into something more OK to see

	public ItemProperties()
	{
	}
	
	/// <summary>
	/// Name to preset table filled by init, including "_back" copies and the "empty" fallback used
	/// for unknown names.
	/// </summary>
	static public Dictionary<string, ItemProperties> defaults = new Dictionary<string, ItemProperties>();
	/// <summary>
	/// Parent entry made by the most recent createCrop call, so init can adjust that crop after the
	/// call returns.
	/// </summary>
	static public ItemProperties cropProperty;
	/// <summary>
	/// Child entries made by the most recent createCrop call; replaced by a new list on each call.
	/// </summary>
	static public List<ItemProperties> cropChildrenProperties;
	/// <summary>
	/// Set near the start of init rather than at the end, so any nested call to init made while the
	/// table is built returns at once.
	/// </summary>
	static public bool initialised = false;
	/// <summary>
	/// Field names that applyProperties skips when copying by reflection; only properties is
	/// listed, since those objects are cloned one by one instead.
	/// </summary>
	static public Dictionary<string, bool> disallowedFields = new Dictionary<string, bool>();
	
	/// <summary>
	/// Builds every preset once. Order matters: each builder call makes its entry current before
	/// its properties are added, the background copies are made after all named entries exist, and
	/// the final pass then runs over both.
	/// </summary>
	static public void init()
	{
		if(initialised)
			return;
		// Collision method codes: 1 means static collisions, 2 means no collisions.
		int staticCollisions = 1;
		int noCollisions = 2;

		// Materials are set up first because the final pass asks ItemMaterials for derived and
		// valid material names.
		ItemMaterials.init();
		
		disallowedFields["properties"] = true;
		initialised = true;
		// The "empty" entry is what getProperties returns for any name not in the table.
		ItemProperties model = create("empty");
		ItemPropertyWeight itemWeight;
		ItemPropertyGlow itemGlow;
		ItemPropertyThrowable itemThrowable;
		ItemPropertyAnimalWorm itemWorm;
		ItemPropertyAnimalGlowWorm itemGlowWorm;
		ItemPropertyBreakable itemBreak;
		ItemPropertyEdible itemEdible;
		ItemPropertyPoisoned itemPoison;
		ItemPropertyAttachable itemAttachable;
		ItemPropertyFlint itemFlint;
		ItemPropertyAnimation itemAnimation;
		ItemPropertyParticleSpawner itemSpawner;
		ItemPropertyHeat itemHeat;
		ItemPropertyDrift itemDrift;
		ItemPropertyKillTimer itemKillTimer;
		ItemPropertyAnimalInsect itemInsect;
		ItemPropertyAmmo itemAmmo;
		ItemPropertyWaterfall itemWaterfall;
		ItemPropertyFlammable itemFlammable;
		ItemPropertyAttachPoints itemAttachPoints;
		ItemPropertyRifle itemRifle;
		ItemPropertyRustle itemRustle;
		ItemPropertyConstruction itemConstruction;
		ItemPropertyCrafting itemCrafting;
		// FISH
		string[] fish = { "fish-1", "fish-2", "fish-3", "fish-4", "fish-5", "fish-6", "fish-7", "fish-8","fish-9" };
		// Nine fish entries, fish-1 to fish-9, each set up the same way.
		for(int i = 0; i < 9; i++)
		{
			model = create(fish[i]);
			model.collisionSize = 1;
			ItemPropertyAnimalFish itemFish = new ItemPropertyAnimalFish();
			itemFish.environment.animalSize = AnimalBehaviourEnvironment.sizeMedium;
			model.addProperty(itemFish);
			model.fitCollisionToChildren = true;
			// Each fish starts with an empty list and gets all nine fish names appended, so
			// fish-3, for example, lists fish-1 through fish-9 as variations, itself included.
			model.variations = new string[]{};
			for(int varr = 0; varr < 9; varr++) // allow fish to randomly spawn as the different types
				model.variations = ArrayTools.concat(model.variations, new string[]{"fish-" + (varr + 1).ToString()}); 
			model.displayName = "Fish";
			model.displayDescription = "Hunt with a spear for food";
			model.craftScreenSwapout = "fish_carcass"; // change object into fish carcass
		}

		// BOULDER
		model = create("stone_boulder_big");
		// Multiplies the default windModifier of 1, giving 0.1.
		model.windModifier *= 0.1f;
		model.displayName = "Boulder";
		model.displayDescription = "Heavy, drop to crush objects";
		model = create("stone_boulder");
		// Code 1, which getCollisionMode reports for this name.
		model.collisionMethod = staticCollisions;
		itemWeight = new ItemPropertyWeight();
		itemWeight.weight = 10;
		model.addProperty(itemWeight);
		model.collisionSize = 0.9f;
		model.impactSound = string.Empty;
		model.friction = 10;
		model.angularFriction = 10;
		model.ignoreCollisionWithPlayer = false;
		model.mass = 20;
		// applyProperties draws the scale between 0.8 and 1.2 on each axis, then multiplies by
		// scaleMultiplier and uses the vector's magnitude to scale the mass of 20.
		model.scaleVariationLow = 0.8f * Vector3.one;
		model.scaleVariationHigh = 1.2f * Vector3.one;
		model.density = 2;
		model.windModifier *= 0.1f;
		model.displayName = "Boulder";
		model.displayDescription = "Heavy, drop to crush objects";
		model = create("stone_boulder_large");
		model.collisionMethod = staticCollisions;
		itemWeight = new ItemPropertyWeight();
		itemWeight.weight = 10;
		itemWeight.controlLikeHeavyObject = true;
		model.addProperty(itemWeight);
		model.collisionSize = 0.9f;
		model.impactSound = string.Empty;
		model.friction = 10;
		model.angularFriction = 10;
		model.ignoreCollisionWithPlayer = false;
		model.mass = 20;
		// The large boulder is scaled between 3 and 4 times, so its rigidbody mass grows with the
		// magnitude of that scale.
		model.scaleVariationLow = 3 * Vector3.one;
		model.scaleVariationHigh = 4 * Vector3.one;
		model.density = 2;
		model.windModifier *= 0.1f;
		model.displayName = "Boulder";
		model.displayDescription = "Heavy, drop to crush objects";
		model = create("rock");
		model.collisionMethod = staticCollisions;
		itemWeight = new ItemPropertyWeight();
		itemWeight.weight = 10;
		itemWeight.controlLikeHeavyObject = false;
		model.addProperty(itemWeight);
		model.collisionSize = 0.9f;
		model.impactSound = string.Empty;
		model.friction = 10;
		model.angularFriction = 10;
		model.ignoreCollisionWithPlayer = true;
		model.mass = 20;
		model.scaleVariationLow = 1 * Vector3.one;
		model.scaleVariationHigh = 1 * Vector3.one;
		model.density = 2;
		model.windModifier *= 0.1f;
		model.displayName = "Boulder";
		model.displayDescription = "Heavy, drop to crush objects";
				
		// COCONUT
		model = create("coconut");
		model.collisionMethod = staticCollisions;

		itemThrowable = new ItemPropertyThrowable();
		model.addProperty(itemThrowable);
		model.impactSound = string.Empty;
		model.pickupSound = "foot"; // contact sound - scratching
		model.displayName = "Coconut";
		model.displayDescription = "Drop on rocks to break";
		itemBreak = new ItemPropertyBreakable();
		// Names of the entries it breaks into; both halves are registered just below.
		itemBreak.objects = new string[]{"coconut_half_a", "coconut_half_b"};
		model.addProperty(itemBreak);
		string[] coconutHalfs = new string[]{"coconut_half_a", "coconut_half_b"};
		// Each half gets its own entry with its own edible property.
		foreach(string h in coconutHalfs)
		{
			model = create(h);
			model.collisionSize = 0.8f;
			itemEdible = new ItemPropertyEdible();
			model.addProperty(itemEdible);
			model.displayName = "Coconut Half";
			model.displayDescription = "Edible";
		}
				
		// WORM
		model = create("worm");
		// Squashes only the y axis; the final pass raises any axis below 0.5 to 0.5, so this
		// becomes (1, 0.5, 1).
		model.collisionScale = new Vector3(1,0.3f,1);
		itemThrowable = new ItemPropertyThrowable();
		model.addProperty(itemThrowable);
		itemWorm = new ItemPropertyAnimalWorm();
		itemWorm.draggableWhenAlive = true;
		model.addProperty(itemWorm);
		itemEdible = new ItemPropertyEdible();
		model.addProperty(itemEdible);
		model.displayName = "Worm";
		model.displayDescription = "Bait for fish, edible";

		// GLOW WORM
		model = create("glowworm");
		model.collisionSize = 0.3f;
		itemThrowable = new ItemPropertyThrowable();
		model.addProperty(itemThrowable);
		itemGlowWorm = new ItemPropertyAnimalGlowWorm();
		itemGlowWorm.draggableWhenAlive = true;
		model.addProperty(itemGlowWorm);
		itemGlow = new ItemPropertyGlow();
		model.addProperty(itemGlow);
		// From the default 1 this gives 3, which applyProperties multiplies into the random scale.
		model.scaleMultiplier *= 3f;
		model.displayName = "Glow Worm";
		model.displayDescription = "Carry for light";
		// The property is added to current, which is still the glowworm entry.
		model.addProperty(new ItemPropertyAttachable());

		// SPEAR HEAD
		model = create("spearhead");
		itemAttachable = new ItemPropertyAttachable();
		itemAttachable.attachClass = "arrowhead";
		model.addProperty(itemAttachable);
		// Glow code 1 from the field's enum.
		model.glow = 1;
		model.scaleMultiplier *= 4;
		model.displayName = "Spear Head";
		model.displayDescription = "Attach to make spear";
		
		// FLINT
		model = create("flint");
		itemFlint = new ItemPropertyFlint();
		model.addProperty(itemFlint);
		model.glow = 1;
		model.displayName = "Flint";
		model.displayDescription = "Use to start fires";

		// AXE
		model = create("premade_axe");
		model.useAnimation = "strike_axe";
		model.glow = 1; // glow at night
		model.useLength = 20;
		model.faceMouse = true;
		// Makes the axe carried in the right hand; the hammer, saw, pick, rifle, pistol and
		// driftwood use the same mode.
		model.carryMode = ItemDefinition.carryModeRightHand;
		model.addProperty(new ItemPropertySwingable());
		itemCrafting = new ItemPropertyCrafting();
		itemCrafting.tool = "axe";
		model.addProperty(itemCrafting);
		model.displayName = "Axe";
		model.displayDescription = "Tool, weapon";

		// HAMMER
		model = create("premade_hammer");
		model.useAnimation = "strike_axe";
		model.glow = 1; // glow at night
		model.useLength = 20;
		model.faceMouse = true;
		model.carryMode = ItemDefinition.carryModeRightHand;
		model.addProperty(new ItemPropertySwingable());
		itemCrafting = new ItemPropertyCrafting();
		itemCrafting.tool = "hammer";
		model.addProperty(itemCrafting);
		model.displayName = "Hammer";
		model.displayDescription = "Tool, weapon";
		
		// SAW
		model = create("saw");
		model.glow = 1; // glow at night
		model.useLength = 20;
		model.carryMode = ItemDefinition.carryModeRightHand;
		itemCrafting = new ItemPropertyCrafting();
		itemCrafting.tool = "saw";
		model.addProperty(itemCrafting);
		model.displayName = "Saw";
		model.displayDescription = "Turn trees into planks";

		// LEAF
		model = create("branch");
		model.collisionSize = 0.25f;
		// shouldCreateRigidbody returns false for this name.
		model.createRigidbody = false;
		itemRustle = new ItemPropertyRustle();
		model.addProperty(itemRustle);
		model.displayName = "Leaves";
		model.displayDescription = "Use to start fires";
	
		// ROPE
		model = create("rope");
		model.addProperty(new ItemPropertyRope());
		// Mass stays per preset; applyProperties still multiplies it by the scale magnitude.
		model.mass = 1.0f; // arbitrary mass per unit length. was 1000 gram! per meter 
		model.collisionMethod = staticCollisions;
		model.collisionSize = 2.5f;
		model.windModifier = 0.5f;
		model.ignoreMouse = true;
		model.drag = 0.05f;
		model.constrainPosition = false;
		model.constrainRotation = false;

		// ALOE VERA
		model = create("aloevera");
		// Kinematic until the player drags it, as for the beehive, grass and seaweed.
		model.kinematicUntilDragged = true;
		// The leaf keeps the default settings plus the wetness property create adds.
		model = create("aloevera_leaf");

		// BOAR
		model = create("boar");
		model.ignoreCollisionWithPlayer = false;
		model.addProperty(new ItemPropertyAnimalBoar());
		// Works out to (0, 0.6, -0.2), raising the collider and moving it back.
		model.collisionOffset = Vector3.up * 0.6f + Vector3.forward * -0.2f;
		model.collisionScale = new Vector3(1,1,1.5f);
		model.mass = 10;
		model.displayName = "Boar";
		model.displayDescription = "Be careful - dangerous!";
		model.craftScreenSwapout = "boar_carcass"; // kill it, it turns into carcass

		// BEAR
		model = create("bear");
		model.ignoreCollisionWithPlayer = false;
		model.addProperty(new ItemPropertyAnimalBear());
		model.mass = 10;
		// 0.25 on each axis is later raised to 0.5 by the final clamp; the model itself is scaled
		// by 10 through scaleMultiplier.
		model.collisionScale = Vector3.one * 0.25f;
		model.collisionOffset = Vector3.up * 0.1f;
		model.scaleMultiplier = 10;
		model.displayName = "Bear";
		model.displayDescription = "Be careful - very dangerous!";
		
		// CHICKEN	
		model = create("chicken");
		model.ignoreCollisionWithPlayer = false;
		ItemPropertyAnimalChicken itemChicken = new ItemPropertyAnimalChicken();
		
		// A fresh environment is assigned before setup, so setup acts on an object owned only by
		// this chicken's property.
		itemChicken.environment = new AnimalBehaviourEnvironment();
		itemChicken.environment.setup(AnimalBehaviourEnvironment.classHerbivore, AnimalBehaviourEnvironment.sizeLarge);
		
		model.addProperty(itemChicken);
		model.mass = 1;
		model.scaleMultiplier = 4;
		model.collisionOffset = new Vector3(0,0.18f,0);
		// (1,1,1) times 0.8 gives 0.8 per axis, which is above the 0.5 floor of the final pass and
		// stays.
		model.collisionScale *= 0.8f;
		model.collisionMethod = staticCollisions;
		model.displayName = "Chicken";
		model.displayDescription = "Hunt for food";
		model.craftScreenSwapout = "chicken_carcass"; // kill it, it turns into carcass

		// WOOD
		string[] plankTypes = new string[]{"plank", "fatplank", "stick"};
		// Three wood types times six sizes gives 18 entries, plank_1 through stick_6.
		for(int plankIndex = 0; plankIndex < plankTypes.Length; plankIndex++)
		{
		string p = plankTypes[plankIndex];
		for(int i = 1; i <= 6; i++)
		{
			// Names come out as "plank_1" to "plank_6", "fatplank_1" and so on.
			model = create(p + "_" + i.ToString());
			model.ignoreCollisionWithPlayer = false;
			model.addProperty(new ItemPropertyComposite());
			model.density = 0.5f;
			model.hitSound = "wood_hit_**";
			model.breakSound = "wood_break_**";
			model.material = "wood";
			
			// Sizes 1 to 3 take one slot and sizes 4 to 6 take two; for i = 4, 4 < 4 is false, so
			// two slots.
			model.inventorySlots = i < 4 ? 1 : 2; // bigger pieces take up 2 slots		
			// Sizes 4 to 6 are drawn at 0.75 of their default size in the crafting screen.
			if(i >= 4)
				model.craftingScreenScaleMultiplier *= 0.75f;
			
				model.displayName = "Plank";
			model.displayDescription = "Construction material";
			
			itemConstruction = new ItemPropertyConstruction();
			// Only fatplank names contain "fat", so only they get attachRoot true; stick and plain
			// plank both get false.
			if(p.Contains("fat"))
			{
				itemConstruction.attachRoot = true;
			}
			else if(p.Contains("stick"))
			{
				itemConstruction.attachRoot = false;
			}
			else
			{
				itemConstruction.attachRoot = false;
			}
			model.addProperty(itemConstruction);
			// Each wood entry gets its own texture replacement object with three candidate
			// textures.
			ItemPropertyTextureReplacement textureReplace = new ItemPropertyTextureReplacement();
			textureReplace.nameFilter = "woodstick";
			textureReplace.textures = new string[]{"objects/Materials/log1", "objects/Materials/log2", "objects/Materials/log3"};
			model.addProperty(textureReplace);
		}
		}
		// The loose stick that a new level lays on a ground start (LevelHibernate.createItem).
		create("woodstick");
		
		// THATCHING
		model = create("thatching");
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Thatching";
		model.displayDescription = "Place on the roof of a building for cover";
		// Doubles the y axis of the default scale, giving (1, 2, 1).
		model.collisionScale.y *= 2;
		model.craftingScreenScaleMultiplier = 0.5f;
			
		// RIFLE
		model = create("rifle");
		itemAnimation = new ItemPropertyAnimation();
		model.addProperty(itemAnimation);
		
		// The rifle and pistol share the property type, set apart only by their sound names.
		itemRifle = new ItemPropertyRifle();
		itemRifle.reloadSound = "reload_rifle_**";
		itemRifle.shootSound = "shoot_rifle_**";
		model.addProperty(itemRifle);
		model.useAnimation = "shoot";
		model.idleAnimation = "aim";
		model.mouseLook = true;
		// A useLength of 0 frames, unlike the default 30 and the 20 of the swung tools.
		model.useLength = 0;
		model.carryMode = ItemDefinition.carryModeRightHand;
			model.displayName = "Rifle";
			model.displayDescription = "Powerful weapon";
		model.glow = 1; // glow at night
		
		// PISTOL
		model = create("pistol");
		itemAnimation = new ItemPropertyAnimation();
		model.addProperty(itemAnimation);

		itemRifle = new ItemPropertyRifle();
		itemRifle.reloadSound = "reload_pistol_**";
		itemRifle.shootSound = "shoot_pistol_**";
		model.addProperty(itemRifle);
		model.useAnimation = "shoot";
		model.idleAnimation = "aim";
		model.mouseLook = true;
		model.useLength = 0;
		model.carryMode = ItemDefinition.carryModeRightHand;
		model.displayName = "Pistol";
		model.displayDescription = "Compact weapon";
		
		// BULLET
		model = create("bullet");
		model.addProperty(new ItemPropertyProjectile());
		model.displayName = "Bullets";
		model.displayDescription = "Ouch you shot me!";

		// CRATE - EXPLOSIVE
		model = create("explosion_crate");
		model.addProperty(new ItemPropertyExplosive());
		model.ignoreCollisionWithPlayer = false;
		model.density = 1.5f;
		model.material = "wood";
		model.displayName = "Explosive Crate";
		model.displayDescription = "Fire or bullets to explode";
		
		// CRATE
		model = create("crate");
		model.ignoreCollisionWithPlayer = false;
		model.density = 0.8f;
		itemBreak = new ItemPropertyBreakable();
		itemBreak.containNearbyObjects = true;
		// cratepiece is listed three times and cratepiece1 once, so the crate breaks into four
		// pieces of two kinds.
		itemBreak.objects = new string[]{"cratepiece", "cratepiece", "cratepiece", "cratepiece1"};
		model.addProperty(itemBreak);
		model.mass = 2;
		model.material = "wood"; // wood cracking sound
		model.displayName = "Crate";
		model.displayDescription = "Smash to search";

		// CRATE PARTS
		model = create("cratepiece");		
		model.addProperty(new ItemPropertyFlammable());
		
		model.displayName = "Crate Piece";
		model.displayDescription = "Use for Firewood";
		
		model = create("cratepiece1");		
		model.addProperty(new ItemPropertyFlammable());		// fire

		model.displayName = "Crate Piece";
		model.displayDescription = "Use for Firewood";
		
		// CRATE - STEEL
		model = create("steel_crate");
		model.ignoreCollisionWithPlayer = false;
		model.carryMode = ItemDefinition.carryModeFront;
		// Half carry speed and exclusive carrying for this heavy crate, carried in front.
		model.carrySpeed = 0.5f;
		model.carryExclusive = true;
		model.density = 0.8f;
		model.mass = 50;
		model.displayName = "Steel Crate";
		model.displayDescription = "Invincible crate";
		
		// FIRST AID
		model = create("firstaid");
		itemEdible = new ItemPropertyEdible();
		// The heal amount set here; the other edible presets keep their default.
		itemEdible.heal = 100;
		model.addProperty(itemEdible);
		model.displayName = "First Aid Kit";
		model.displayDescription = "Use to heal wounds";
		
		// BEEHIVE
		model = create("beehive");
		model.addProperty(new ItemPropertyBeeHive());
		itemThrowable = new ItemPropertyThrowable();
		model.addProperty(itemThrowable);
		model.kinematicUntilDragged = true;
		model.displayName = "Beehive";
		model.displayDescription = "Be careful when dragging!";
		
		// BEE
		model = create("bee");
		ItemPropertyAnimalBee itemBee = new ItemPropertyAnimalBee();
		// Changes the size on the bee property's own environment object.
		itemBee.environment.animalSize = AnimalBehaviourEnvironment.sizeBoss;
		model.addProperty(itemBee);
		model.mass = 0.2f;
		// 0.1 on every axis is raised to 0.5 by the clamp in the final pass.
		model.collisionScale = new Vector3(0.1f,0.1f,0.1f);
		model.displayName = "Bee";
		model.displayDescription = "Stings when annoyed";
		
		// PICKAXE
		model = create("premade_pick");
		model.addProperty(new ItemPropertySwingable());
		model.useLength = 20;
		// The trigger at frame 8 falls inside the 20 frame use length.
		model.useTrigger = 8;
		model.collisionScale = new Vector3(0.2f,1,1);
		model.useAnimation = "strike_pickaxe";
		model.faceMouse = true;
	
		model.glow = 1; // glow at night
		model.carryMode = ItemDefinition.carryModeRightHand;
		model.displayName = "Pick";
		model.displayDescription = "Use as a tool or weapon";
		
		// SPIKES
		model = create("spikes");
		model.kinematic = true;
		model.ignoreCollisionWithPlayer = false;
		model.addProperty(new ItemPropertyCauseDamage());
		
		// BUCKET
		model = create("bucket");
		model.addProperty(new ItemPropertyContainer());
		model.scaleMultiplier = 1f;
		model.displayName = "Bucket";
		model.displayDescription = "Fill with rain or sea water";
		model.craftingScreenScaleMultiplier = 0.4f;
		
		// TORCH
		model = create("torch");
		model.addProperty(new ItemPropertyGlow());
		model.displayName = "Torch";
		model.displayDescription = "Use for lighting";
		
		// ROCKS
		model = create("decoration-rock");
		model.mass = 0.1f;
		model.ignoreCollisionWithPlayer = true;
		model.ignoreAllCollisions = true;
		model.scaleVariationLow = Vector3.one * 0.8f;
		model.scaleVariationHigh = Vector3.one * 1.2f;
		// 0.5 per axis, exactly the floor of the final clamp, so it stays.
		model.collisionScale = Vector3.one * 0.5f;
		model.collisionMethod = staticCollisions;
		model.addProperty(new ItemPropertyKicksUp());
		model.density = 2f;
		model.displayName = "Decoration rock";
		model.displayDescription = "You kick it with your toe. It adds atmosphere.";
		
		// LIGHT SOURCES
		for(int i = 0; i < 24; i++)
		{
			// c runs 0 to 7 within each block of eight; values 4 to 7 show a halo.
			int c = i % 8;
			// ic cycles through the four entries of lightColors.
			int ic = i % 4;
			int ii = i / 8; // 0, 1 ,2
			model = create("lightsource" + (i + 1).ToString());
			// "empty" as the model override makes overrideModel return "empty" for these names.
			model.modelOverride = "empty";
			model.kinematic = true;
			itemGlow = new ItemPropertyGlow();
			itemGlow.showHalo = c >= 4;
			itemGlow.color = lightColors[ic];
			itemGlow.intensity = lightIntensities[ii];
			model.addProperty(itemGlow);
			model.ignoreAllCollisions = true;
			model.ignoreMouse = true;
		}
		
		// DROP SPAWNER
		model = create("dropspawner");
		model.mass = 0.01f;
		model.kinematic = true;
		model.ignoreAllCollisions = true;
		itemSpawner = new ItemPropertyParticleSpawner();
		// The particle spawner emits the "Drip" particle at 1.0.
		itemSpawner.addParticle("Drip", 1.0f);
		model.addProperty(itemSpawner);
		model.ignoreMouse = true;
		
		// GRASS
		for(int i = 0; i < 2; i++)
		{
		model = create("grass" + (i+1).ToString());
		model.addProperty(new ItemPropertyAmbientWorld());
		model.kinematicUntilDragged = true;
		model.ignoreAllCollisions = true;
		model.scaleVariationLow = new Vector3(0.3f,0.3f,0.3f);
		model.scaleVariationHigh = new Vector3(1.0f, 1.2f, 1.0f);
		model.baseColor = new Color(0.58f, 0.58f, 0.58f, 1.0f);
		model.variations = new string[]{"grass1", "grass2"};
		// One to three copies, spread between -0.5 and 0.5 on x and lowered 0.2 on y.
		model.creationCountLow = 1;
		model.creationCountHigh = 3;
		model.creationOffsetLow = new Vector3(-0.5f,-0.2f,0);
		model.creationOffsetHigh = new Vector3(0.5f,-0.2f,0);
		itemRustle = new ItemPropertyRustle();
		model.addProperty(itemRustle);	
		model.displayName = "Grass";
		model.displayDescription = "Dry out and use to light fires";
		}
		
		// SEAWEED
		model = create("seaweed");
		model.kinematicUntilDragged = true;
		model.addProperty(new ItemPropertyAmbientWorld());
		model.kinematicUntilDragged = true;
		model.ignoreAllCollisions = true;
		model.scaleVariationLow = new Vector3(1f,1f,1f);
		model.scaleVariationHigh = new Vector3(1, 1.2f, 1.0f);
		model.baseColor = new Color(0.58f, 0.58f, 0.58f, 1.0f);
		model.displayName = "Seaweed";
		model.displayDescription = "Not really useful yet...";
		
		// CORAL
		for( int i = 1; i <= 3; i++)
		{
			// Gives coral1 to coral3, each listing all three as variations.
			model = create("coral" + i);
			model.kinematic = true;
			model.ignoreAllCollisions = true;
			model.baseColor = new Color(0.58f, 0.58f, 0.58f, 1.0f);
			model.variations = new string[]{"coral1", "coral2", "coral3"};
			model.displayName = "Coral";
			model.displayDescription = "Not really useful yet either";
		}
		
		// STONE BLOCKS
		string[] blockTypes = new string[]{"block", "blockmedium", "blockheavy"};
		// block, blockmedium and blockheavy share every setting, including the display name.
		for(int i = 0; i < 3; i++)
		{
		string t = blockTypes[i];	
		model = create(t);
		model.scaleMultiplier = 2.55f; // such as food, to make stuff bigger
		model.ignoreCollisionWithPlayer = false;
		model.kinematic = true;
		model.draggable = false; // static block
		model.mass = 20;
		itemBreak = new ItemPropertyBreakable();
		// Breaks into its child pieces rather than into a named object list.
		itemBreak.breakIntoChildPieces = true;
		model.addProperty(itemBreak);
		model.addProperty(new ItemPropertyJoinNeighbours()); // rocks line up nicely
		// 0.4 per axis is raised to 0.5 by the final clamp.
		model.collisionScale = Vector3.one * 0.4f;
		model.randomRotation = true;
		model.hitSound = "stone_hit_**";
		model.breakSound = "stone_break_**";
		model.displayName = "Stone Block";
		model.displayDescription = "Hit with pick to crumble";
		
		}
		
		// BONE
		for(int i = 1; i <= 3; i++)
		{
			// bone1 to bone3 each list all three as variations and attach in the arrowhead class.
			model = create("bone" + i);
			model.variations = new string[]{"bone1", "bone2", "bone3"};
			model.collisionScale = Vector3.one * 0.75f;
			model.displayName = "Bone";
			model.displayDescription = "Attach for a makeshift spear";
			itemAttachable = new ItemPropertyAttachable();
			itemAttachable.attachClass = "arrowhead";
			model.addProperty(itemAttachable);
		}
		
		// AMMO
		model = create("ammo");
		itemAmmo = new ItemPropertyAmmo();
		model.addProperty(itemAmmo);
		model.displayName = "Ammunition";
		model.displayDescription = "Use to fill pistol or rifle";
		model.glow = 1; // night
		
		// CROPS
		createCrop("onioncrop", new string[]{"onion"});
		createCrop("potatocrop", new string[]{"potato"});
		// Applies to the potatocrop entry: low and high offsets equal, so copies are placed 0.2
		// down.
		cropProperty.creationOffsetLow = Vector3.down * 0.2f;
		cropProperty.creationOffsetHigh = cropProperty.creationOffsetLow;
		createCrop("pumpkincrop", new string[]{"pumpkin"});
		createCrop("mushroomcrop", new string[]{"mushroom1", "mushroom2"});
		// Applies to mushroomcrop: 0.4 down, and its collisionSize doubles from 1 to 2.
		cropProperty.creationOffsetLow = Vector3.down * 0.4f;
		cropProperty.creationOffsetHigh = cropProperty.creationOffsetLow;
		cropProperty.collisionSize *= 2;
		createCrop("poisonedmushroomcrop", new string[]{"mushroom1", "mushroom2"});
		// Goes through the children of the poisoned mushroom crop made on the line above.
		foreach(ItemProperties ip in cropChildrenProperties)
		{
		model = ip;
		// addProperty adds to the current entry, so each child is made current in turn.
		current = ip;
		itemPoison = new ItemPropertyPoisoned();
		model.addProperty(itemPoison);
		itemThrowable = new ItemPropertyThrowable();
		model.addProperty(itemThrowable);
		itemEdible = new ItemPropertyEdible();
		model.addProperty(itemEdible);
		}
		createCrop("mintbush", new string[]{"mint"});
		createCrop("poisonberrycrop", new string[]{"poisonberry"});
		// Field writes below land on the poisonberrycrop parent, while the addProperty calls land
		// on current, the poisonberry child that createCrop created last.
		model = cropProperty;
		model.collisionSize = 0.7f;
		itemPoison = new ItemPropertyPoisoned();
		model.addProperty(itemPoison);
		itemThrowable = new ItemPropertyThrowable();
		model.addProperty(itemThrowable);
		itemEdible = new ItemPropertyEdible();
		model.addProperty(itemEdible);
		model.displayName = "Poisonberry";
		model.displayDescription = "Edible, poisoned";
		createCrop("tomatobush", new string[]{"tomato"});
		model = cropProperty;
		// addProperty adds to the entry created last, the tomato, so a second edible there leaves
		// its seed when a tomato is eaten.
		itemEdible = new ItemPropertyEdible(); // parent, when eaten, decides what it leaves behind
		itemEdible.remains = "seed_tomato";
		model.addProperty(itemEdible);
		// musilibar gets an edible property on top of the base settings.
		model = create("musilibar");
		model.addProperty(new ItemPropertyEdible());
		
		// BANDAGES
		model = create("bandages");
		model.addProperty(new ItemPropertyBandage());
		model.displayName = "Bandages";
		model.displayDescription = "Use to heal wounds";
		model.glow = 1;
		
		// HEAT HAZE
		for(int i = 0; i < 3; i++)
		{
			model = create("heathaze" + (i+1).ToString());
			model.modelOverride = "empty";
			model.kinematic = true;
			itemGlow = new ItemPropertyGlow();
			itemGlow.showHeatHaze = true;
			itemGlow.showHalo = false;
			itemGlow.color = Color.white;
			// Intensities 1, 2 and 3 for heathaze1 to heathaze3.
			itemGlow.intensity = 1+i;
			model.addProperty(itemGlow);
			model.ignoreAllCollisions = true;
			model.ignoreMouse = true;
		}

		// VENT
		model = create("vent");
		model.modelOverride = "empty"; // no model
		model.kinematic = true;
		model.addProperty(new ItemPropertyVent());
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		
		// SMOKE
		model = create("steam");
		model.kinematic = true;
		model.ignoreMouse = true;
		itemDrift = new ItemPropertyDrift();
		model.addProperty(itemDrift);
		itemKillTimer = new ItemPropertyKillTimer();
		// Timer set to 300 for the steam entry.
		itemKillTimer.time = 300;
		model.addProperty(itemKillTimer);
		itemHeat = new ItemPropertyHeat();
		itemHeat.temperature = 100;
		model.addProperty(itemHeat);

		// SHARK
		model = create("shark");
		model.addProperty(new ItemPropertyAnimalShark());
		model.displayName = "Shark";
		model.displayDescription = "Extremely dangerous";
		
		// JELLYFISH
		model = create("jellyfish");
		model.addProperty(new ItemPropertyAnimalJellyfish());
		model.displayName = "Jellyfish";
		model.displayDescription = "Stings nearby animals";
		
		// CRAB
		model = create("crab");
		model.addProperty(new ItemPropertyAnimalCrab());
		// 0.4 on y is raised to 0.5 by the final clamp; the offset lifts the collider by 0.15.
		model.collisionScale.y = 0.4f;
		model.collisionOffset.y = 0.15f;
		model.displayName = "Crab";				
		model.displayDescription = "Don't step on it";			
		model.craftScreenSwapout = "crab_carcass"; // kill it, it turns into carcass
		
		// BIRD
		addBird("bird1", "bird", "Spear for food");
		addBird("bird2", "bird", "Spear for food");
		addBird("bird3", "bird", "Spear for food");
		addBird("eagle", "eagle", "Powerful hunter");
		addBird("duck", "duck", "Qwhaaack");
		
		// INSECTS
		string[] insects = new string[]{"fly", "butterfly", "mosquito"};
		// A new insect property is made per name, so the three entries do not share one instance.
		foreach(string i in insects)
		{
			itemInsect = new ItemPropertyAnimalInsect();
			itemInsect.flies = true;
			ItemProperties j = create(i);
			j.addProperty(itemInsect);
			j.scaleMultiplier = 2;
			// 0.2 per axis is raised to 0.5 by the final clamp.
			j.collisionScale = Vector3.one * 0.2f;
		}
		
		// DRIFTWOOD
		for(int i = 1; i <= 5; i++)
		{
		// driftwood1 to driftwood5 share these settings and list all five as variations.
		model = create("driftwood" + i);
		model.variations = new string[]{"driftwood1", "driftwood2", "driftwood3", "driftwood4", "driftwood5"};
		model.creationCountLow = 1;
		model.creationCountHigh = 3;
		model.creationOffsetLow = new Vector3(-0.5f,0,0);
		model.creationOffsetHigh = new Vector3(0.5f,0,0);
		model.displayName = "Driftwood";
		model.displayDescription = "Attach items to me";
		// The offset takes its final value here: (0, 1, 0) at both ends, replacing the x spread
		// set above.
		model.creationOffsetLow = new Vector3(0,1,0);
		model.creationOffsetHigh = model.creationOffsetLow;
		itemThrowable = new ItemPropertyThrowable();
		itemThrowable.throwLikeSpear = true;
		model.addProperty(itemThrowable);
		model.material = "wood";
		model.fitCollisionToChildren = true;
		itemAttachPoints = new ItemPropertyAttachPoints();
		// Two attach points on the named child nodes, both taking the arrowhead class.
		itemAttachPoints.addPoint("dummy001", new string[] { "arrowhead" });
		itemAttachPoints.addPoint("Dummy002", new string[] { "arrowhead" });
		model.addProperty(itemAttachPoints);
		model.carryMode = ItemDefinition.carryModeRightHand;
		}
		
		// SHELLS
		for(int i = 1; i <= 2; i++)
		{
		model = create("shell" + i);
		model.variations = new string[]{"shell1", "shell2"};
		model.addProperty(new ItemPropertyContainer());
		model.displayName = "Shell";
		model.displayDescription = "Can hold water";
		}
		
		// DRIED LEAVES - ACTUALLY OH HEY - THIS IS THATCHING!!!!!!
		model = create("driedleaves");
		model.modelOverride = "treebranch2";
		model.scaleMultiplier = 0.5f;
		model.displayName = "Leaves";
		// Writes through the wetness field to the property object that create put in this entry's
		// list.
		model.wetness.wetness = -1;
		model.material = "plant";	
		itemFlammable = new ItemPropertyFlammable();
		// A low difficulty and a fire life of 20 for the dried leaves.
		itemFlammable.catchFireDifficulty = 0.1f;
		itemFlammable.fireLife = 20;
		model.addProperty(itemFlammable);
		model.displayDescription = "Set on fire with flint";
		itemRustle = new ItemPropertyRustle();
		model.addProperty(itemRustle);
		
		// WATERFALL
		model = create("waterfall_left");
		model.modelOverride = "empty";
		model.kinematic = true;
		itemWaterfall = new ItemPropertyWaterfall();
		// The left and right waterfalls differ only in direction, -1 and 1.
		itemWaterfall.direction = -1;
		model.addProperty(itemWaterfall);
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		
		model = create("waterfall_right");
		model.modelOverride = "empty";
		model.kinematic = true;
		itemWaterfall = new ItemPropertyWaterfall();
		itemWaterfall.direction = 1;
		model.addProperty(itemWaterfall);
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;

		// WATER
		model = create("water");
		model.addProperty(new ItemPropertyWater());
		model.mass = 0.01f;
		model.ignoreMouse = true;
		// Scaling y by 0.25 gives 0.25, which the final clamp raises back to 0.5.
		model.collisionScale.y *= 0.25f; // water is only 1 high, so squash it
		model.windModifier = 0.01f; // water is too light to be uprooted by hurricane wind...
		
		model = create("talkbox");
		model.addProperty(new ItemPropertyTalkbox());
		model.modelOverride = "empty";
		// Code 2, which getCollisionMode reports for this name.
		model.collisionMethod = noCollisions; 
		model.createRigidbody = false;
		model.ignoreMouse = true;

		// CAPE
		model = create("cape");
		model.addProperty(new ItemPropertyClothes());
		model.displayName = "Cape";
		model.displayDescription = "Wear to keep warm";
		
		// TREE
		createTree("tree");
		createTree("tree-big");
	
		// TREEBASE 
		model = create ("treebase-sand");
		// Four tree bases share the same kinematic, no collision, no mouse setup.
		model.kinematic = true;
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		model = create ("treebase-stone");
		model.kinematic = true;
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		model = create ("treebase-grass");
		model.kinematic = true;
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		model = create ("treebase-dirt");
		model.kinematic = true;
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		
		// FIRECRACKER
		model = create("firecracker");
		model.addProperty(new ItemPropertyFuse());
		model.addProperty(new ItemPropertyAttachable());
		model.addProperty(new ItemPropertyThrowable());
		model.addProperty(new ItemPropertyExplosive());
		model.glow = 1;
		model.scaleMultiplier = 0.15f;
		// Four times the default x gives a collision scale of (4, 1, 1).
		model.collisionScale.x *= 4;
		model.displayName = "Firecracker";
		model.displayDescription = "Light with flint";
		// The firecracker now holds two attachable properties. applyProperties removes a property
		// already on the item under the same type name before adding the next, so the item ends
		// with this arrowhead one.
		itemAttachable = new ItemPropertyAttachable();
		itemAttachable.attachClass = "arrowhead";
		model.addProperty(itemAttachable);
		
		// CHICKEN CARCASS
		model = create("chicken_carcass");
		// 0.2 per axis is raised to 0.5 later; with colliderEnabled false, applyProperties turns
		// the item's collider off.
		model.collisionScale *= 0.2f; // because it is carcass, comes from chicken
		model.colliderEnabled = false;
		model.addProperty(new ItemPropertyCarcass());
		model.displayName = "Chicken Carcass";
		model.displayDescription = "Pull apart in the crafting editor";
		
		// FISH CARCASS
		model = create("fish_carcass");
		model.collisionScale *= 0.2f;
		model.colliderEnabled = false;
		model.addProperty(new ItemPropertyCarcass());
		model.displayName = "Fish Carcass";
		model.displayDescription = "Pull apart in the crafting editor";
		
		// BOAR CARCASS
		model = create("boar_carcass");
		model.collisionScale *= 0.2f;
		model.colliderEnabled = false;
		model.addProperty(new ItemPropertyCarcass());
		model.displayName = "Boar Carcass";
		model.displayDescription = "Pull apart in the crafting editor";		
		
		// CRAB CARCASS
		model = create("crab_carcass");
		model.collisionScale *= 0.2f;
		model.colliderEnabled = false;
		model.addProperty(new ItemPropertyCarcass());
		model.displayName = "Crab Carcass";
		model.displayDescription = "Pull apart in the crafting editor";	
		
		// GENERIC CARCASS BITS
		model = create("animal_pelt");
		model.displayName = "Pelt";
		model.displayDescription = "Use to craft clothes";
		model = create("animal_guts");
		model.displayName = "Guts";
		model.displayDescription = "From animal carcass";
		model = create("animal_head");
		model.displayName = "Head";
		model.displayDescription = "From animal carcass";
		model = create("animal_meat");
		itemEdible = new ItemPropertyEdible();
		model.addProperty(itemEdible);
		model.displayName = "Meat";
		model.displayDescription = "From animal carcass";
		model = create("animal_rib");
		model.displayName = "Rib";
		model.displayDescription = "From animal carcass";
		model = create("animal_shell");
		model.displayName = "Shell";
		model.displayDescription = "From animal carcass";
		model = create("animal_legs");
		model.displayName = "Legs";
		model.displayDescription = "From animal carcass";
		
		// TREE BRANCH
		string[] treeBranches = new string[]{"treebranch", "treebranch1", "treebranch2"};
		foreach(string t in treeBranches)
		{
			model = create(t);
			// shouldCreateRigidbody is false and getCollisionMode returns 2 for these three
			// branches.
			model.createRigidbody = false;
			model.collisionMethod = noCollisions; // not a collider
			model.displayName = "Tree Branch";
			model.displayDescription = "Craft into thatching";
			model.craftingScreenScaleMultiplier = 0.5f;
		}
		
		// CAVE OBJECTS
		string[] caveObjects = new string[]{"secret_cover"};
		// The loop runs once, over the single cave object, with the stone block settings.
		for(int i = 0; i < 1; i++)
		{
		string t = caveObjects[i];	
		model = create(t);
		model.scaleMultiplier = 2.55f; // such as food, to make stuff bigger
		model.ignoreCollisionWithPlayer = false;
		model.kinematic = true;
		model.draggable = false; // static block
		model.mass = 20;
		itemBreak = new ItemPropertyBreakable();
		itemBreak.breakIntoChildPieces = true;
		model.addProperty(itemBreak);
		model.addProperty(new ItemPropertyJoinNeighbours()); // rocks line up nicely
		model.collisionScale = Vector3.one * 0.4f;
		model.randomRotation = true;
		model.hitSound = "stone_hit_**";
		model.breakSound = "stone_break_**";
		model.displayName = "Rock";
		model.displayDescription = "Hard and rocky";
		}
		
		// SECRET
		model = create("secret");
		model.kinematic = true;
		model.ignoreAllCollisions = true;
		model.ignoreMouse = true;
		// Code 2 from getCollisionMode for this entry.
		model.collisionMethod = noCollisions; // doesn't stop rays from passing through
		model.addProperty(new ItemPropertySecret());
		// Marks the secret as a meta object, as the field's comment describes.
		model.metaObject = true;
		model.displayName = "Secret Area";
		model.displayDescription = "You should never see this description. But you have. This is awkward/";
		
		// FARMING DIRT
		model = create("farming_dirt");
		model.kinematic = true;
		model.ignoreMouse = true; // it is static ground, doesn't face mouse when dragged
		// Equal low and high offsets place the dirt 0.8 down.
		model.creationOffsetLow = Vector3.down * 0.8f;
		model.creationOffsetHigh = Vector3.down * 0.8f;
		model.addProperty(new ItemPropertyFarmingDirt());
		model.displayName = "Dirt";
		model.displayDescription = "Perfect for farming";

		// CRAFTINGU
		// YARROW
		createSeed("seed_yarrow", "yarrow");
		createSeed("seed_tomato", "tomatobush");
		
		// LEAF - yarrow
		model = create("yarrow");
		model.addProperty(new ItemPropertyBandage()); // plant takes place of bandage
		model.craftingScreenScaleMultiplier *= 0.5f; 
		model.displayName = "Yarrow";
		model.displayDescription = "Can be used to heal wounds";
		
		// FIREPLACE MIDDLE
		model = create("fireplacemid");
		model.craftingScreenScaleMultiplier *= 0.5f;
		// Sets visibility on the entry's wetness property object.
		model.wetness.visibility = 0;
		model.collisionScale.z *= 0.5f;
		// From the defaults this gives mass 5 and density 5.
		model.mass *= 5;
		model.density *= 5;
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Chimney";
		model.displayDescription = "Direct smoke from the fireplace";

		// FIREPLACE BOTTOM
		model = create("fireplacebase");
		model.craftingScreenScaleMultiplier *= 0.5f;
		model.wetness.visibility = 0;
		model.collisionScale.z *= 0.5f;
		model.mass *= 5;
		model.density *= 5;
		model.addProperty(new ItemPropertyFireplace());
		// The scale is set to (2, 2, 1) here, in place of the z value halved above.
		model.collisionScale = new Vector3(2,2,1);
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Fireplace";
		model.displayDescription = "A convenient place to burn wood";

		// FIREPLACE TOP
		model = create("fireplacetop");
		model.craftingScreenScaleMultiplier *= 0.5f;
		model.wetness.visibility = 0;
		model.collisionScale.z *= 0.5f;
		model.mass *= 5;
		model.density *= 5;
		// Assigned after the z halving, so the final scale is (1, 1.9, 0.8).
		model.collisionScale = new Vector3(1,1.9f,0.8f);
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Chimney Top";
		model.displayDescription = "Place on chimney top to direct smoke";
		
		// WOODEN DOOR
		model = create("woodendoor");
		model.addProperty(new ItemPropertyDoor());
		model.addProperty(new ItemPropertyConstruction());
		model.collisionScale.y *= 3;
		model.displayName = "Door";
		model.displayDescription = "Click to open";

		// WINDOW
		model = create("window");
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Window";
		model.displayDescription = "Use to see inside your house";
		
		// BED
		model = create("bed");
		model.addProperty(new ItemPropertyConstruction());
		model.addProperty(new ItemPropertyBed());
		model.displayName = "Bed";
		model.displayDescription = "Place in house, then click on to sleep";

		// ANCHOR POINT LINK
		model = create("anchor_link");
		itemConstruction = new ItemPropertyConstruction();
		// Every anchor entry and the generator use a construction property with attachAsJoint set.
		itemConstruction.attachAsJoint = true;
		model.addProperty(itemConstruction);
		model.startDragSound = "anchorpoint_select";
		model.displayName = "Anchor Point";
		model.displayDescription = "Use to link planks together";

		// ANCHOR POINT LINK RIGHT
		model = create("anchor_link_right");
		model.startDragSound = "anchorpoint_select";
		itemConstruction = new ItemPropertyConstruction();
		itemConstruction.attachAsJoint = true;
		model.addProperty(itemConstruction);
		model.displayName = "Anchor Point";
		model.displayDescription = "Use to link planks together";
		
		// ANCHOR POINT
		model = create("anchor_point");
		model.ignoreCollisionWithPlayer = false;
		model.collisionScale = 0.5f * Vector3.one;
		model.startDragSound = "anchorpoint_select";
		itemConstruction = new ItemPropertyConstruction();
		itemConstruction.attachAsJoint = true;
		model.addProperty(itemConstruction);
		model.displayName = "Anchor Point";
		model.displayDescription = "Use to link planks together";

		// ANCHOR POINT RIGHT
		model = create("anchor_point_right");
		model.ignoreCollisionWithPlayer = false;
		model.collisionScale = 0.5f * Vector3.one;
		model.startDragSound = "anchorpoint_select";
		itemConstruction = new ItemPropertyConstruction();
		itemConstruction.attachAsJoint = true;
		model.addProperty(itemConstruction);
		model.displayName = "Anchor Point";
		model.displayDescription = "Use to link planks together";

		// ANCHOR POWER
		model = create("power_anchor");
		itemConstruction = new ItemPropertyConstruction();
		itemConstruction.attachAsJoint = true;
		model.addProperty(itemConstruction);
		model.addProperty(new ItemPropertyPowerGenerator());
		model.displayName = "Generator";
		model.displayDescription = "Generates power when rotated";
		
		// LIGHT BULB
		model = create("lightbulb");
		model.addProperty(new ItemPropertyGlow());
		model.addProperty(new ItemPropertyPowerConsumer());
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Light Bulb";
		model.displayDescription = "Power with generator, click to turn on";
		
		// STONE BLOCK
		model = create("stoneblock");
		model.addProperty(new ItemPropertyBlock());
		itemConstruction = new ItemPropertyConstruction();
		// The stone block becomes an attach root, like fatplank; its density doubles to 2 and mass
		// rises to 4.
		itemConstruction.attachRoot = true;
		model.addProperty(itemConstruction);
		model.density *= 2;
		model.mass *= 4;
		model.ignoreCollisionWithPlayer = false;
		model.displayName = "Stone Block";
		model.displayDescription = "Durable construction material";
		
		// SAIL
		model = create("sail");
		model.addProperty(new ItemPropertySail());
		model.addProperty(new ItemPropertyConstruction());
		model.addProperty(new ItemPropertyComposite());
		model.displayName = "Sail";
		model.displayDescription = "Used to power a windmill or boat";

		// WATER WHEEL
		model = create("waterwheel");
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Water Scoop";
		model.displayDescription = "Attach to create a water wheel";
		
		// SHRUBBERY - each element has special 1/X representation and individual design
		model = createRandom("random_shrubbery");
		model.addVariations(new string[]{"grass1", "grass2"}, 10);
		model.addVariations(new string[]{"yarrow", "tomatobush", "mushroomcrop", "coral1", "coral2", "coral3", "seaweed"}, 1);
		model.addVariations(new string[]{"driftwood1", "driftwood2", "driftwood3", "driftwood4", "driftwood5"}, 1);

		// TREE
		model = createRandom("random_tree");
		// One name, so random_tree always lists only tree.
		model.addVariations(new string[]{"tree"}, 1);	

		// JOINT
		string[] joints = new string[]{"joint_obscure", "joint_obscure_big"};
		foreach(string j in joints)
		{
		model = create(j);
		model.addProperty(new ItemPropertyConstruction());
		model.displayName = "Corner Piece";
		model.displayDescription = "Hides ugly seams";
		}
		
		// create backgrounded versions of each model
		List<ItemProperties> modelPropertiesList = new List<ItemProperties>();
		foreach(ItemProperties prop in defaults.Values)
			modelPropertiesList.Add(prop);
		foreach(ItemProperties prop in modelPropertiesList)
		{
			// clone is a shallow member copy, so the copy shares the original's properties list
			// and wetness object.
			model = prop.clone();
			model.createInBackground = true;
			// Keeps pointing at the original model: crate becomes crate_back with modelOverride
			// "crate", and an entry already overridden to "empty" keeps "empty".
			model.modelOverride = model.modelOverride != string.Empty
				?
				model.modelOverride 
				:
				model.name;
			model.name = model.name + "_back";
			// Keyed under the original name plus "_back", matching the name set on the copy.
			defaults[prop.name + "_back"] = model;
		}
		
		// SET ITEM NAMES IF THEY ARE NOT SET - based on name
		modelPropertiesList = new List<ItemProperties>();
		foreach(ItemProperties prop in defaults.Values)
			modelPropertiesList.Add(prop);
		foreach(ItemProperties prop in modelPropertiesList)
		{
			// Raises each collision axis to at least 0.5; for example the bee's (0.1, 0.1, 0.1)
			// becomes (0.5, 0.5, 0.5).
			float minSize = 0.5f;
			Vector3 colScale = prop.collisionScale;
			if(colScale.x < minSize)
				colScale.x = minSize;
			if(colScale.y < minSize)
				colScale.y = minSize;
			if(colScale.z < minSize)
				colScale.z = minSize;
			prop.collisionScale = colScale;
			
			// Only entries with no displayName get one from their name: underscores become spaces
			// and each word's first letter is upper-cased, so waterfall_left_back becomes
			// "Waterfall Left Back" and heathaze1 becomes "Heathaze1".
			if(prop.displayName == string.Empty)
			{
				prop.displayName = prop.name.Replace("_", " ");
				string[] words = prop.displayName.Split(" ".ToCharArray());
				prop.displayName = string.Empty;
				for(int i = 0; i < words.Length; i++)
				{
					string word = words[i];
					string capital = word[0].ToString();
					string rest = word.Substring(1);
					capital = capital.ToUpper();
					word = capital + rest;
					prop.displayName += word;
					if(i < words.Length - 1)
						prop.displayName += " ";
				}
			}
				
			// Entries without a material get one from ItemMaterials based on their other settings.
			if(prop.material == string.Empty)
			{
				prop.material = ItemMaterials.materialBasedOnProperties(prop);
			}
			
			// Wood entries, set here or derived above, get a flammable property added straight to
			// their list, not through current.
			if(prop.material == "wood")
				prop.properties.Add(new ItemPropertyFlammable());
			
			if(prop.material != string.Empty)
			{
				// A material unknown to ItemMaterials is only logged; the entry keeps it.
				if(!ItemMaterials.validMaterial(prop.material))
				{
					Debug.Log("invalid material: " + prop.material);
				}
			}
		}
	}
	
	/// <summary>
	/// Appends the whole objs array mult times to variations, starting from an empty array if none
	/// is set; a mult of 0 or less only makes sure the array exists. For example ("a","b") with
	/// mult 2 appends a, b, a, b.
	/// </summary>
	public void addVariations(string[] objs, int mult = 1)
	{
		if(variations == null)
			variations = new string[]{};
		for(int i = 0; i < mult; i++)
			variations = ArrayTools.concat(variations, objs);
	}
	
	/// <summary>
	/// Creates a placeholder entry whose variations the caller fills; it becomes current like any
	/// other create.
	/// </summary>
	static public ItemProperties createRandom(string name)
	{
		ItemProperties model = create(name);
		model.displayName = "Random Replace";
		model.displayDescription = "You should never see this. So Alex messed up.";		
		return model;
	}
	
	/// <summary>
	/// Registers a tree preset with composite, flammable and tree properties; an inventorySlots of
	/// -1 is the value that keeps it out of the inventory.
	/// </summary>
	static public void createTree(string name)
	{
		ItemProperties model = create(name);
		model.addProperty(new ItemPropertyComposite());
		model.addProperty(new ItemPropertyFlammable());
		model.addProperty(new ItemPropertyTree());
		model.inventorySlots = -1; // can't be held in inventory
		model.craftingScreenScaleMultiplier *= 0.2f;
		model.displayName = "Tree";
		model.displayDescription = "Cut for firewood";
	}
	
	/// <summary>
	/// Registers a seed entry at half scale whose seed property records which plant it grows.
	/// </summary>
	static public void createSeed(string seedName, string plantName)
	{
		ItemProperties model = create(seedName);
		ItemPropertySeed itemSeed = new ItemPropertySeed();
		itemSeed.plantName = plantName;
		model.scaleMultiplier *= 0.5f;
		model.addProperty(itemSeed);
	}
	
	/// <summary>
	/// Registers a fixed, non-draggable crop and one grown child entry per name. children must hold
	/// at least one name, since the description reads children[0]. The raw names are set as display
	/// names ("onioncrop", "onion"), so the final pass leaves them lower case. The child created
	/// last stays current when this returns.
	/// </summary>
	static public void createCrop(string name, string[] children)
	{
		ItemProperties model = create(name);
		model.kinematic = true;
		ItemPropertyGrowChildren itemGrow = new ItemPropertyGrowChildren();
		itemGrow.childrenTypes = children;
		model.addProperty(itemGrow);
		model.draggable = false;
		model.displayName = name;
		model.displayDescription = "Grows " + children[0];
		model.colliderEnabled = false;
		// Published for init so it can adjust this crop after the call.
		cropProperty = model;
		cropChildrenProperties = new List<ItemProperties>();
		foreach(string c in children)
		{
			model = create(c);
			// Each child gets a grow and an edible property, added while it is current.
			model.addProperty(new ItemPropertyGrow());
			cropChildrenProperties.Add(model);
			model.addProperty(new ItemPropertyEdible());
			model.displayName = c;
			model.displayDescription = "Edible";
		}
	}
	
	/// <summary>
	/// Registers a bird entry. The passed displayName goes only to the bird property's baseName, so
	/// the entry's displayName stays empty and the final pass makes one from the name, for example
	/// "Bird1".
	/// </summary>
	static public void addBird(string name, string displayName, string description)
	{
		ItemProperties model = create(name);
		ItemPropertyAnimalBird i = new ItemPropertyAnimalBird();
		i.baseName = displayName;
		model.addProperty(i);
		model.displayDescription = description;
	}
	
	/// <summary>
	/// Shallow copy via MemberwiseClone: value fields are copied, but the properties list, wetness
	/// and arrays are shared with the original.
	/// </summary>
	public ItemProperties clone()
	{
		return this.MemberwiseClone() as ItemProperties;
	}
	
	/// <summary>
	/// Strips every "(Clone)" and, when both brackets occur, keeps only the text between the first
	/// "[" and the first "]". For example "Tree [tree-big](Clone)" becomes "tree-big"; a name
	/// without brackets comes back with only "(Clone)" removed.
	/// </summary>
	static public string getCanonicalName(string name)
	{
		name = name.Replace("(Clone)", string.Empty);
		if(name.IndexOf("[") != -1 && name.IndexOf("]") != -1)
		{
			int ind = name.IndexOf("[");
			int lng = name.IndexOf("]");
			name = name.Substring(ind + 1, lng - ind - 1);
		}
		return name;
	}
	
	/// <summary>
	/// Builds the table on first use, so callers never need to call init. An unknown name returns
	/// the "empty" entry, so the result is never null.
	/// </summary>
	static public ItemProperties getProperties(string name)
	{
		init();
		name = getCanonicalName(name);
		if(defaults.ContainsKey(name))
			return defaults[name];
		return defaults["empty"];
	}
	
	/// <summary>
	/// Returns the entry's collision code or 0 for unknown names, unlike getProperties, which falls
	/// back to the "empty" entry.
	/// </summary>
	static public int getCollisionMode(string name)
	{
		init();
		name = getCanonicalName(name);
		if(defaults.ContainsKey(name))
		{
			ItemProperties pr = defaults[name];
			return pr.collisionMethod;
		}
		return 0;
	}
	
	/// <summary>
	/// Appends to the static current entry, not to the instance it is called on, so
	/// model.addProperty only reaches model while model is current.
	/// </summary>
	public void addProperty(ItemProperty property)
	{
		current.properties.Add(property);
	}
	
	/// <summary>
	/// Applies a preset to a live item in a fixed order: clear wetness, randomize scale and
	/// rigidbody values, copy fields into a new ItemDefinition, clone the properties, then record
	/// the final scale.
	/// </summary>
	static public void applyProperties(Item i, string name)
	{
		init();
		
		// Removes the item's existing wetness first, so the preset's wetness clone added below
		// replaces it.
		if(i.hasProperty("Wetness"))
			i.removeProperty(i.getProperty("Wetness"));
		
		name = getCanonicalName(name);
		// For an unknown name the item keeps everything except the wetness removed above.
		if(!defaults.ContainsKey(name))
			return;
		ItemProperties p = defaults[name];
		// One random vector between the bounds feeds both the scale and the mass: a scale of
		// (1,1,1) with mass 20 gives about 20 × 1.732 = 34.64.
		Vector3 varScale = Tools.randomBetweenVectors(p.scaleVariationLow, p.scaleVariationHigh);
		i.gameObject.transform.localScale = varScale * p.scaleMultiplier; // randomize within range
	    if(i.gameObject.rigidbody!=null)
	    {
			i.gameObject.rigidbody.drag = p.friction;
			i.gameObject.rigidbody.angularDrag = p.angularFriction;
			i.gameObject.rigidbody.mass = p.mass * varScale.magnitude; // bigger items = more heavy
		}
		
		// now duplicate every public field for this Item and copy it over
		i.definition = new ItemDefinition();
		// Copies each public field whose name exists on ItemDefinition; names missing there are
		// skipped. Reference values such as arrays and Vector3 fields are assigned, so arrays end
		// up shared with the preset.
		foreach(System.Reflection.FieldInfo pInfo in p.GetType().GetFields())
		{
			if(disallowedFields.ContainsKey(pInfo.Name))
				continue;
			System.Reflection.FieldInfo iInfo = i.definition.GetType().GetField(pInfo.Name);
			if(iInfo != null)
			{
				object o = pInfo.GetValue(p);
				iInfo.SetValue(i.definition, o);
			}
		}
		
		// now add all properties which this model has
		foreach(ItemProperty ip in p.properties)
		{			
			// Each property is cloned before it is added, so items do not share the preset's
			// instances.
			ItemProperty ppt = ip.clone();
			// An existing property under the same type name is removed first, so within one preset
			// the later entry of a type wins.
			if(i.hasProperty(ip.getTypeName()))
				i.removeProperty(i.getProperty(ip.getTypeName()));
			i.addProperty(ppt);
		}
		
		// Applies only when the preset turns it off; an enabled setting leaves the item's collider
		// as it is.
		if(!p.colliderEnabled)
			i.collider.enabled = false;
		
		// and duplicate Unity-level stuff, scale and such
		i.definition.scale = i.gameObject.transform.localScale;
	}
	
	/// <summary>
	/// Colours picked by the light source loop with i % 4: red, green, blue, white.
	/// </summary>
	static public Color[] lightColors = new Color[]{new Color(1.0f, 0.0f, 0.0f, 1.0f), new Color(0.0f, 1.0f, 0.0f, 1.0f), new Color(0.0f, 0.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f)};
	/// <summary>
	/// Intensities picked by the light source loop with i / 8, one per block of eight lights.
	/// </summary>
	static public float[] lightIntensities = new float[]{1, 1.5f, 2};
	
	/// <summary>
	/// Registers a new preset under name and makes it current. A repeated name is only logged, and
	/// the new entry replaces the old one in the table. Every entry starts with its own wetness
	/// property, held both in wetness and in properties.
	/// </summary>
	static public ItemProperties create(string name)
	{
		if(defaults.ContainsKey(name))
			Debug.Log("Error: Item Property Created Twice: " + name);
		
		// add a wetness property to every item
		ItemProperties i = new ItemProperties();
		i.wetness = new ItemPropertyWetness();
		i.properties.Add(i.wetness);
		
		i.name = name;
		defaults[name] = i;
		current = i;
		return i;
	}
	
	/// <summary>
	/// Returns the preset's model override when set, or the name unchanged; an unknown name reads
	/// the "empty" entry, whose override is empty, so the name comes back as given.
	/// </summary>
	static public string overrideModel(string name)
	{
		if(getProperties(name) != null)
		{
			ItemProperties p = getProperties(name);
			if(p.modelOverride != string.Empty)
				return p.modelOverride;
		}
		return name;
	}
	
	/// <summary>
	/// getProperties never returns null, so the result is the createCollider value of the entry, or
	/// of "empty" for unknown names.
	/// </summary>
	static public bool shouldCreateCollider(string name)
	{
		name = getCanonicalName(name);
		return getProperties(name) == null || getProperties(name).createCollider;
	}
	
	/// <summary>
	/// As for colliders: the createRigidbody value of the entry, or of "empty" when the name is
	/// unknown.
	/// </summary>
	static public bool shouldCreateRigidbody(string name)
	{
		name = getCanonicalName(name);
		return getProperties(name) == null || getProperties(name).createRigidbody;
	}
}
