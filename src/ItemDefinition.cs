/*
 * Holds an item's serialisable description (sounds, transform, physics, carrying and display
 * settings) and a record of its child objects. That record can be captured for saving and later
 * reapplied to a game object. ItemHeirachyDefinition matches children to its entries by name.
 * reconcileForSaving captures positions and child definitions, and apply uses them to move,
 * redefine, destroy or recreate children. ItemHelper moves an item's pivot to the centre of its
 * bounds while its children keep their world positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDefinition  {
	
	public List<ItemProperty> properties = new List<ItemProperty>();
	public string displayName = string.Empty;
	public string displayDescription = string.Empty;
	public string impactSound = string.Empty;
	public string dragSound = string.Empty;
	public string startDragSound = string.Empty;
	public string destroySound = string.Empty;	
	public string ambientSound = string.Empty;
	public string pickupSound = string.Empty;
	public string hitSound = string.Empty;
	public string breakSound = string.Empty;
	public string pullOutSound = string.Empty;
	public Vector3 idleRotation = Vector3.zero;
	public Vector3 position = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = Vector3.one;
	public string name = "empty";
	/// <summary>
	/// Base depth for layer 0; the layer helper sets zdepth to 10 plus layer × layerDifference.
	/// </summary>
	public float zdepth = 10;
	public int layer = 0;
	public bool dragUsingPhysics = false;
	public Vector3 dragPhysicsMax = Vector3.zero;     
	public float dragPhysicsForce = 1;
	public bool ignoreCollisionWithPlayer = true;
	public bool ignoreAllCollisions = false;
	public float mass = 1;
	public float carrySpeed = 1;
	public Vector3 carryOffset = Vector3.zero;
	public Vector3 carryRotation = Vector3.zero;
	public Vector3 collisionOffset = Vector3.zero;
	public Vector3 collisionScale = Vector3.one;
	public bool kinematic = false;
	public int glow = 0;
	public int useLength = 30;
	public int useTrigger = 15;
	public float density = 1;
	public bool colliderEnabled = true;
	public Vector3 defaultGroundRotation = Vector3.zero;
	/// <summary>
	/// Each new definition gets a fresh id from Tools.getGUID. The rope constructor copies these
	/// ids to link neighbours.
	/// </summary>
	public string id = Tools.getGUID();
	/// <summary>
	/// The five carry modes are the values 0 to 4, and carryMode starts as right hand.
	/// </summary>
	public static int carryModeRightHand = 0;
	public static int carryModeLeftHand = 1;
	public static int carryModeBack = 2;
	public static int carryModeFront = 3;
	public static int carryModeNone = 4;
	public int carryMode = carryModeRightHand;
	public bool carryExclusive = false;
	public bool kinematicUntilDragged = false;
	public Color baseColor = new Color(150f/255,150f/255,150f/255,1);
	public string useAnimation = string.Empty;
	public string idleAnimation = string.Empty;
	public bool mouseLook = false;
	public bool faceMouse = false;
	public bool createRigidbody = true;
	public bool randomRotation = false;
	public bool draggable = true;
	public string material = string.Empty;
	public bool affectedByGravity = true;
	public bool createInBackground = false;
	public string carryHandle = string.Empty;
	public string parentModelForLoading = string.Empty;
	public ItemHeirachyDefinition heirachy = new ItemHeirachyDefinition();
	public ColliderDefinition colliderDefinition;
	public float windModifier = 1;
	public bool constrainPosition = true;
	public bool constrainRotation = true;
	public float driftMultiplier = 1;
	public int inventorySlots = 1;
	public float drag = 0;
	public float craftingScreenScaleMultiplier = 1;
	public bool ignoreMouse = false;
	public string craftScreenSwapout = string.Empty;
	public bool shouldFloatInWater = true;
	public float craftingScreenDepth = 10;
	public bool metaObject = false;
	public bool solidInCraftingScreen = false;
}

public class ItemHeirachyDefinition {
	
	public List<ItemHeirachyChild> children = new List<ItemHeirachyChild>();
	
	/// <summary>
	/// Records only child names, leaving exists false and the position at its sentinel. Applying
	/// such a record keeps the named children where they are, and destroys any other children.
	/// </summary>
	public void setup (GameObject go) {
		List<GameObject> gos = GameObjectTools.getChildrenList(go);
		
		foreach (GameObject g in gos) {
			ItemHeirachyChild ch = new ItemHeirachyChild();
			ch.name = g.name;
			children.Add(ch);
		}
	}
	
	/// <summary>
	/// Rebuilds the list from scratch with exists true and each child's local position. For
	/// children carrying an Item, their definition is stored after it is readied for serialization.
	/// </summary>
	public void reconcileForSaving (GameObject go) {
		children.Clear();
		List<GameObject> gos = GameObjectTools.getChildrenList(go);
		
		foreach (GameObject g in gos) {
			ItemHeirachyChild ch = new ItemHeirachyChild();
			ch.name = g.name;
			ch.exists = true;
			ch.localPosition = g.transform.localPosition;

			if (ch != null && g.GetComponent("Item") != null) {
				Item it = g.GetComponent("Item") as Item;
				if (it != null) {
					it.readyDefinitionForSerialization();
					ch.definition = it.definition;
				}
			}
			
			children.Add(ch);
		}
	}
	
	/// <summary>
	/// Returns the first entry with that name, so of two entries with one name only the first is
	/// ever matched. Returns null when none matches.
	/// </summary>
	public ItemHeirachyChild getHeirachyChild (string name) {
		foreach (ItemHeirachyChild ch in children) {
			if (ch.name == name) {
				return ch;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Children with no matching entry are destroyed, and entries with exists false are left alone.
	/// A matched child with a stored definition has it applied, and its rigidbody is then removed.
	/// </summary>
	public void apply (GameObject go) {
		List<GameObject> gos = GameObjectTools.getChildrenList(go);
		
		Dictionary<ItemHeirachyChild, bool> applied = new Dictionary<ItemHeirachyChild, bool>();
		
		foreach (GameObject g in gos) {
			ItemHeirachyChild ch = getHeirachyChild(g.name);
			if (ch != null) {
				applied[ch] = true;
				if (ch.exists == false) {
					continue;
				}
				// The sentinel x of -99999999 fails this test, so positions are only set for
				// entries captured by reconcileForSaving.
				if (ch.localPosition.x > -99999) {
					g.transform.localPosition = ch.localPosition;
				}
				if (ch.definition != null) {
					Item.ApplyDefinitionToGameObject(g,ch.definition);

					if (g.rigidbody != null) {
						GameObject.DestroyImmediate(g.rigidbody);
					}
					
				}
			} else {
				GameObject.DestroyImmediate(g);
			}
		}
		
		// Entries that matched no existing child are recreated from their definition and parented
		// to go. Entries without a definition are dropped.
		foreach (ItemHeirachyChild ch in children) {
			if (!applied.ContainsKey(ch)) {
				if (ch.definition != null) {
					Item i = Item.CreateItemByDefinition(ch.definition);
					i.transform.parent = go.transform;
				}
			}
		}
		
		// The cache is cleared before the collision pass, so the lists include new children and
		// exclude destroyed ones. It is cleared again afterwards.
		GameObjectTools.clearAllGameObjectsCache(go);
		GameObjectTools.IgnoreCollisionBetweenGroup(GameObjectTools.getAllGameObjects(go));
		
		GameObjectTools.clearAllGameObjectsCache(go);
	}
	
	
}

public class ItemHeirachyChild {
	public string name;
	/// <summary>
	/// Sentinel meaning no position was recorded; apply only uses positions whose x is above
	/// -99999.
	/// </summary>
	public Vector3 localPosition = new Vector3(-99999999,0,0);
	public bool exists = false;
	public ItemDefinition definition;
}

public class ItemHelper {

	public Item item;

	public void resetCenter () {
		Debug.Log("resetting item center");
		// Bounds are measured with rotation zeroed, and the original rotation is restored at the
		// end.
		Quaternion rotation = item.transform.rotation;
		item.transform.eulerAngles = Vector3.zero;
		CachedAccess.reset(item.gameObject);
		Bounds bnd =  CachedBounds.getBounds(item.gameObject);
		Vector3 diff = item.transform.position - bnd.center;
		// Children shift the other way by the same amount, in the item's scale, which keeps their
		// world positions (and so their own children's) after the parent moves to the bounds
		// centre.
		Vector3 scale = item.transform.localScale;
		foreach (GameObject g in GameObjectTools.getChildrenList(item.gameObject)) {
			// For example, with the item at x 0, bounds centre at x 1 and scale 2, diff.x is -1
			// and children shift by -0.5 locally. A child at local x p stays at world x 2p.
			g.transform.localPosition += new Vector3(diff.x / scale.x, diff.y / scale.y, diff.z / scale.z);
		}

		item.transform.position = bnd.center;
		item.transform.rotation = rotation;
		
		
	}

}
