/*
 * Saves and restores a level's items as JSON text files in a per-level-set folder under the user's
 * Documents directory. hibernateLevel walks Item.allItems. It keeps the player, dragged items and
 * inventory items alive and serializes the rest. On a full save it destroys those items, records
 * the result in the static levels dictionary, and then writes it with saveTo. unhibernateLevel
 * reads the file back through loadFrom. With no file it builds the level from scratch out of
 * decorations, map objects and scattered items. With a file it rebuilds each serialized item and
 * calls deserialized only once all of them are registered.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
public class LevelHibernate{

/// <summary>
/// Each entry is one item's text from Item.serialize; this list is what JsonMapper writes to and
/// reads from the level file.
/// </summary>
public List<string> items = new List<string>();
/// <summary>
/// Maps a level name to its last full hibernation; only non-simple saves add entries, and
/// unhibernateLevel removes the entry when it restores from file.
/// </summary>
public static Dictionary<string, LevelHibernate> levels = new Dictionary<string, LevelHibernate>();

public static string getPath(){
	return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Under the Ocean Alpha 1/";
}

/// <summary>
/// An empty levelSet falls back to MainMenu.gameContext, so callers without an argument get the
/// current game's folder; the trailing slash lets a file name be appended directly.
/// </summary>
public static string getLevelPath(string levelSet = ""){
	if(levelSet == string.Empty) levelSet = MainMenu.gameContext;
	return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Under the Ocean Alpha 1/" + levelSet + "/";
}

/// <summary>
/// Creates the root folder before the level-set folder beneath it; only the current context's
/// folder is ensured, not one passed explicitly to getLevelPath.
/// </summary>
public static void readyPath(){
	if (!Directory.Exists(getPath()))
	{
		Directory.CreateDirectory(getPath());
	}
	if (!Directory.Exists(getLevelPath()))
	{
		Directory.CreateDirectory(getLevelPath());
	}
}

/// <summary>
/// The path is a level name without extension; ".txt" is appended, and a missing file is simply
/// left alone.
/// </summary>
public static void clearCache(string path){
	string filePath = getLevelPath() + path + ".txt";
	readyPath();
	if(File.Exists(filePath)){
		File.Delete(filePath);
	}
}

/// <summary>
/// Writes player state, then a simple save of the current level, which writes items to disk without
/// destroying them or touching levels.
/// </summary>
public static void quickSave(){
	PlayerState.savePlayerState();
	hibernateLevel(Level.current.name, true);
}

public void saveTo(string path){
	readyPath();
	// Any path containing "mainmenu" is not written, so the menu scene never produces a level
	// file.
	if(path.IndexOf("mainmenu") != -1) return;
	File.WriteAllText(getLevelPath() + path + ".txt", JsonMapper.ToJson(this));
}

/// <summary>
/// Deletes every file in the level-set folder except those whose path contains "config.txt", so
/// configuration survives while saved levels are wiped; a missing folder is skipped.
/// </summary>
public static void clearState(string levelSet = ""){
	if(Directory.Exists(getLevelPath(levelSet))){
		string[] files = Directory.GetFiles(getLevelPath(levelSet));
		foreach(string file in files){
			if(file.Contains("config.txt")) continue;
			File.Delete(file);
		}
	}
}


/// <summary>
/// Returns null when the level has no file, which unhibernateLevel treats as a first visit that
/// needs generating.
/// </summary>
public static LevelHibernate loadFrom(string path){
	readyPath();
	string filePath = getLevelPath() + path + ".txt";
	if(!File.Exists(filePath)) return null;
	string json = File.ReadAllText(filePath);

	return JsonMapper.ToObject<LevelHibernate>(json);
}

/// <summary>
/// Copies an item by a round trip through its serialized text, so the clone is a new object built
/// from the definition and goes through deserialized like a loaded item.
/// </summary>
public static Item cloneItem(Item i){
	return unhibernateItem(hibernateItem(i));
}

public static string hibernateItem(Item i){
	return i.serialize();
}

/// <summary>
/// Builds the item without calling deserialized, so unhibernateLevel can create a whole batch of
/// items before any of them runs that step.
/// </summary>
public static Item unhibernateItemSilently(string obj){
	ItemDefinition d = Serialization.unserialize(obj) as ItemDefinition;
	return Item.CreateItemByDefinition(d);
}

public static Item unhibernateItem(string obj){
	ItemDefinition d = Serialization.unserialize(obj) as ItemDefinition;
	Item i = Item.CreateItemByDefinition(d);
	i.deserialized();
	return i;
}


/// <summary>
/// The kept items are the player object, an item being dragged that can be right-clicked, and
/// anything in the inventory. Items with a parent transform and dummies are skipped entirely, so
/// they are neither kept nor saved.
/// </summary>
public static void hibernateLevel(string name, bool simpleSave = false){
	LevelHibernate levelItems = new LevelHibernate();
	List<Item> keepItems = new List<Item>();

	foreach(Item i in Item.allItems){
		if(i == null){
			Debug.Log("null object in all items on hibernate: ");
			continue;
		}
		if(i.gameObject.GetComponent("Player") != null){
			keepItems.Add(i);
			continue;
		}
		if(i.isReallyDragging() && i.canRightClick()){
			keepItems.Add(i);
			continue;
		}
		if(Inventory.containsItem(i)){
			keepItems.Add(i);
			continue;
		}
		if(i.transform.parent != null) continue;
		if(i.dummy) continue;
		// On a full save, properties are removed before the GameObject is destroyed;
		// Object.Destroy takes effect at the end of the frame, so serialize below still reads a
		// live object. A simple save leaves the scene untouched.
		if(simpleSave == false){
			foreach(ItemProperty p in i.properties) p.removed();
			Object.Destroy(i.gameObject);
		}

		levelItems.items.Add(i.serialize());
	} 

	if(simpleSave == false){
		// The global item list is replaced with only the kept items, and then the player is added
		// back where it was not kept. Destroyed items must not stay in allItems, or later loops
		// would reach dead objects.
		Item.allItems = keepItems;
		Item playerItem = Player.current.GetComponent("Item") as Item;
		if(!keepItems.Contains(playerItem)) Item.allItems.Add(playerItem);
		// Removing any earlier entry for this name keeps the later Add from throwing on a
		// duplicate key.
		if(levels.ContainsKey(name)) levels.Remove(name);
	}

	if(simpleSave == false) levels.Add(name, levelItems);

	// Both save modes write the file; the levels dictionary is updated only on a full save.
	levelItems.saveTo(name);
}

/// <summary>
/// Returns false after generating a fresh level when no save file exists, and true after restoring
/// items from the saved file.
/// </summary>
public static bool unhibernateLevel(string name){

	LevelHibernate levelItems = loadFrom(name);

	if(levelItems == null){
		BlockMap map = BlockMap.current;
		for(int x = 0; x < map.width; x ++){
			for(int y = 0; y < map.height; y ++){
				BlockBehaviour b = map.getBlockBehaviour(x, y);
				
				// The random roll happens for every cell. A block whose model name contains "-up"
				// and has nothing above it gets a rock decoration with
				// detailRockDecorationFrequency percent chance, placed one unit up and rotated
				// randomly about x.
				if(UnityEngine.Random.Range(0f, 100f) < GameConfig.detailRockDecorationFrequency){
					if(b != null && b.model.Contains("-up") && !map.anythingAt(x, y + 1)){
						Block block = map.getBlock(x, y);
						if(Level.current.positionInLevel(block.transform.position)){
							Item item = Item.CreateItem("decoration-rock", block.transform.position.x, block.transform.position.y + 1);
							item.transform.eulerAngles = new Vector3(UnityEngine.Random.Range(0, 360), 0, 0);
						}
					}
				}
			}
		}

		Dictionary<string, List<LevelObject>> objectMap = Level.current.objectMap;

		// Each map-object list is handed to PrefabBase.init by its key, and entries for which it
		// returns null are skipped.
		foreach(string key in objectMap.Keys){
			if(objectMap.ContainsKey(key)){
				foreach(LevelObject o in objectMap[key]){
					PrefabBase pb = PrefabBase.init(key, o);
					if(pb != null){
						pb.x = o.x;
						pb.y = o.y;
						pb.width = o.width;
						pb.height = o.height;
						pb.create();
					}
				}
			}
		}

		if(objectMap.ContainsKey("secret")){
			List<LevelObject> secrets = objectMap["secret"];
			foreach(LevelObject l in secrets){
				// Secret items are centred in their rectangle and scaled to its width and height
				// through the definition.
				Item item = Item.CreateItem("secret", l.x + l.width / 2, l.y + l.height / 2);
				item.definition.scale = new Vector3(l.width, l.height, 1);
			}
		}

		if(objectMap.ContainsKey("fishspawner")){
			List<LevelObject> spawners = objectMap["fishspawner"];
			foreach(LevelObject l in spawners){
				// Each spawner creates eight fish, each of a random type from fish-1 to fish-9,
				// since the integer Random.Range excludes its upper bound; they sit at the
				// horizontal centre, half the height below y.
				for(int i = 0; i < 8; i ++){
					Item item = Item.CreateItem("fish-" + UnityEngine.Random.Range(1, 10), l.x + l.width / 2, l.y - l.height / 2);
					item.addProperty(new ItemPropertyAnimalFish());
				}
			}
		}

		if(objectMap.ContainsKey("rope")){
			List<LevelObject> chains = objectMap["rope"];
			foreach(LevelObject l in chains){
				// The segment count is the truncated diagonal. For width 3 and height 4 the
				// distance is 5, so 5 segments join a rope at the far corner to one at x, y.
				float dist = Mathf.Sqrt(l.width * l.width + l.height * l.height);
				int amount = (int)dist;
				Item ri = Item.CreateItem("rope", l.x + l.width, l.y + l.height);
				Item r = Item.CreateItem("rope", l.x, l.y);
				ItemConstructorRope.setup(ri, r, amount);

			}
		}

		if(objectMap.ContainsKey("vrope")){
			List<LevelObject> chains = objectMap["vrope"];
			foreach(LevelObject l in chains){
				// Vertical ropes start at the top edge with no second end item. The segment count
				// is four times the square root of the height, so a height of 9 gives 3 * 4 = 12
				// segments.
				float dist = Mathf.Sqrt(l.height);
				int amount = (int)(dist * 4);
				Item r = Item.CreateItem("rope", l.x, l.y + l.height);
				ItemConstructorRope.setup(r, null, amount);

			}
		}

		if(objectMap.ContainsKey("treespawner")){
			List<LevelObject> spawners = objectMap["treespawner"];
			int i = 0;
			foreach(LevelObject l in spawners){
				i ++;
				Item r = Item.CreateItem("tree", l.x + l.width / 2, l.y - 0.25f);
				// The tree's box collider is made 10 tall with its centre raised by 5, so it
				// extends upward from the item's base.
				BoxCollider collider = r.GetComponent("BoxCollider") as BoxCollider;
				collider.size = new Vector3(1, 10, 1);
				collider.center = new Vector3(0, 5, 0);
				ItemConstructorTree.setup(r);

			}

		}

		LevelProperties properties = Level.current.properties;
		
		// Each createItem call takes one ground start. These calls place one large boulder, one
		// boulder and up to twenty rocks at the first remaining starts. None spawn when
		// rockFrequency is zero or less.
		for(int i = 0; i < 1; i ++){
			createItem("stone_boulder_large", properties.rockFrequency);
		}

		for(int i = 0; i < 1; i ++){
			createItem("stone_boulder", properties.rockFrequency);
		}

		for(int i = 0; i < 20; i ++){
			createItem("rock", properties.rockFrequency);
		}
		
		
		foreach(BlockBehaviour b in Level.current.blockMap.allBlockBehaviours){
			// A non-physical block that names an item spawns between creationCountLow and
			// creationCountHigh of it, inclusive because of the +1, each at a random offset.
			// Blocks in a filled world cell are skipped, and tree items are lowered by 0.25 and
			// set up as trees.
			if(b.physical == false && b.createItem != string.Empty){
				if(BlockMap.current.filledAtWorldSpace(b.x, b.y)) continue;
				ItemProperties p = ItemProperties.getProperties(b.createItem);
				for(int i = UnityEngine.Random.Range(p.creationCountLow, p.creationCountHigh + 1); i > 0; i -= 1){
					Vector3 randOffset = Tools.randomBetweenVectors(p.creationOffsetLow, p.creationOffsetHigh);
					Item item = Item.CreateItem(b.createItem, b.x + randOffset.x, b.y + randOffset.y);
					if(b.createItem.Contains("tree")){
						item.gameObject.transform.position += Vector3.down * 0.25f;
						ItemConstructorTree.setup(item);
					}
				}
			}
		}

		// These starter items each take another ground start; once the starts run out, createItem
		// places nothing.
		createItem("flint", 1);
		createItem("woodstick", 1);
		createItem("woodstick", 1);
		createItem("woodstick", 1);
		createItem("woodstick", 1);
		createItem("bush", 1);

		return false;
	}else{
		List<Item> readiedItems = new List<Item>();

		// Two passes: every Item component in each restored hierarchy is first added to allItems
		// and readiedItems, and deserialized then runs only once the whole set is registered.
		foreach(string saved in levelItems.items){
			Item i = unhibernateItemSilently(saved);
			
			if(i != null){
				
				List<GameObject> allObjects = GameObjectTools.getAllGameObjects(i.gameObject);
				
				int itemCount = 0;
				
				foreach(GameObject part in allObjects){
					if(part.GetComponent("Item") != null){
						itemCount ++;
						Item outputItem = part.GetComponent("Item") as Item;
						Item.allItems.Add(outputItem);
						readiedItems.Add(outputItem);
					}
				}
			}
		}
		
		foreach(Item i in readiedItems){
			i.deserialized();
		}
		
		// Drops the in-memory entry now that its items are back in the scene; removing an absent
		// key does nothing.
		levels.Remove(name);
		
		return true;
	}
}

/// <summary>
/// Places one item at the first ground start, or the first air start for "glowworm", and removes
/// that start from the shared list so successive calls use successive positions. A freq of zero or
/// less does nothing, and any positive freq has the same effect. A "bush" spawns a poisonberry near
/// the start instead.
/// </summary>
public static void createItem(string name, float freq){
	if(freq > 0){
		List<float[]> starts = Level.current.groundStarts;
		if(name == "glowworm") starts = Level.current.airStarts;
		// The loop takes only the first element; startCoord stays null for an empty list, which
		// ends the call below.
		float[] startCoord = null;
		foreach(float[] start in starts){
			startCoord = start;
			break;
		}

		if(starts.Count > 0) starts.RemoveAt(0);
		
		if(startCoord == null) return;
		if(name == "bush"){
			for(int i = 0; i < 1; i ++){
				Item.CreateItem("poisonberry", startCoord[0] + Random.Range(-1f, 1f), startCoord[1] + Random.Range(0f, 0.5f));
			}
		}else{
			Item spawnedItem = Item.CreateItem(name, startCoord[0], startCoord[1]);

			spawnedItem.transform.eulerAngles = spawnedItem.definition.idleRotation;
		}
	}
}

}

public class ItemHibernate{
	public Item item;
	public GameObject gameObject;
	public Vector3 position;
}
