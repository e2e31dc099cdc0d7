/*
 * Decides, while an item is dragged on the construction screen, whether it touches another object
 * and should be held in place, either by making its definition kinematic or by joining it through
 * ItemPropertyConstructionJoint. collidingObjects casts rays along segments built from each
 * collider's or mesh's box corners and gathers whatever they hit outside the item's own hierarchy.
 * shouldMakeKinematic filters those hits through validGameObject, which records the hit in
 * collisionObject and collisionItem, and kinematicAsNeeded reads those fields right afterwards, so
 * the order of calls matters. update runs this check on release and on each frame of a drag,
 * controls mouse input and refreshes decoration visibility.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ItemPropertyConstruction : ItemProperty
{
	public bool attachRoot = true;
	public bool lastDragging;

	public bool attachableInCraftingScreen;
	public bool attachAsJoint;
	/// <summary>
	/// Set by kinematicAsNeeded; validGameObject accepts another construction item as a target only
	/// when that item's flag is true.
	/// </summary>
	public bool attached;

	/// <summary>
	/// Reset to 0 when the item is added or deserialized and raised on every update, so decoration
	/// visibility is refreshed for the next few frames.
	/// </summary>
	public int lastDeserializedTicks;
	public GameObject collisionObject;
	public Item collisionItem;

	/// <summary>
	/// Starts at 100, so nothing flashes at first; when another item sets it to 0, the next two
	/// shouldFlash calls return true (counts 1 and 2).
	/// </summary>
	public int flashFromOther = 100;
	
	public ItemPropertyConstruction()
	{
	}

	/// <summary>
	/// Adds the drag state and the two collision references to the base list of excepted field
	/// names.
	/// </summary>
	public override string[] exceptFields()
	{
		return ArrayTools.concat(base.exceptFields(), new string[]{"lastDragging", "collisionObject", "collisionItem"});
	}

	public bool validScreen()
	{
		if(ConstructionScreen.current != null)
		{
			return true;
		}

		if(CraftingScreen.current != null && attachableInCraftingScreen)
		{
			return true;
		}

		return false;
	}

	public override void addedOrUnserialized()
	{
		base.addedOrUnserialized();

		lastDeserializedTicks = 0;
	}

	public void updateCraftingScreenLogic()
	{

	}

	public bool shouldFlash()
	{
		this.flashFromOther++;

		if(this.flashFromOther < 3)
		{
			return true;
		}

		// While this item is dragged into a valid contact, it flashes and also resets the touched
		// construction item's counter, so that item flashes too.
		if(this.item.isReallyDragging() && shouldMakeKinematic())
		{
			if(collisionItem != null)
			{
				var otherConstruction = collisionItem.getProperty("Construction") as ItemPropertyConstruction;

				if(otherConstruction != null)
				{
					otherConstruction.flashFromOther = 0;
				}
			}

			return true;
		}

		return false;
	}

	public void kinematicAsNeeded()
	{
		attached = false;
		if(attachAsJoint)
		{
			var icj = this.item.getProperty("ConstructionJoint") as ItemPropertyConstructionJoint;

			if(icj == null)
			{
				icj = new ItemPropertyConstructionJoint();

				this.item.addProperty(icj);
			}

			// shouldMakeKinematic must run before collisionItem is read, because it refills that
			// field.
			bool kinematic = this.shouldMakeKinematic();

			attached = kinematic;

			Item otherItem = collisionItem;

			// Only a partner that already has a ConstructionJoint property is joined; otherwise
			// the joint is set up with no item passed in.
			if(otherItem != null && otherItem.hasProperty("ConstructionJoint") == false)
			{
				otherItem = null;
			}

			icj.setAttachedTo(otherItem, kinematic);
		}
		else
		{
			// Outside joint mode the whole item turns kinematic on contact, and joints from an
			// earlier attach are removed first.
			this.item.definition.kinematic = this.shouldMakeKinematic();
			attached = this.shouldMakeKinematic();

			if(this.item.hasProperty("ConstructionJoint"))
			{
				(this.item.getProperty("ConstructionJoint") as ItemPropertyConstructionJoint).destroyAttachments(null);
			}

			// Touching an item that has a ConstructionJoint overrides this: the item stays
			// non-kinematic and is jointed to that item instead.
			if(this.collisionItem != null && this.collisionItem.hasProperty("ConstructionJoint"))
			{
				this.item.definition.kinematic = false;

				var icj = this.item.getProperty("ConstructionJoint") as ItemPropertyConstructionJoint;

				if(icj == null)
				{
					icj = new ItemPropertyConstructionJoint();

					this.item.addProperty(icj);
				}

				attached = true;

				icj.setAttachedTo(this.collisionItem, true);
			}
		}
	}

	public override void update()
	{
		base.update();

		this.lastDeserializedTicks++;

		if(this.attachableInCraftingScreen && CraftingScreen.current != null && CraftingScreen.containsItem(this.item))
		{
			this.updateCraftingScreenLogic();
		}

		if(ConstructionScreen.current != null)
		{
			// Recomputes on the frame a drag ends and on every frame of a drag; lastDragging is
			// updated only after these checks, so the release can be detected.
			if(this.item.isReallyDragging() == false && this.lastDragging)
			{
				this.kinematicAsNeeded();
			}

			if(this.item.isReallyDragging())
			{
				this.kinematicAsNeeded();
			}
		}

		if(ConstructionScreen.current == null)
		{
			// Outside the construction screen a kinematic item ignores the mouse unless its
			// definition is a "fireplacebase"; on that screen it takes mouse input again.
			if(this.item.definition.kinematic)
			{
				if(this.item.definition.name.Contains("fireplacebase") == false)
				{
					this.item.definition.ignoreMouse = true;
				}
			}
		}
		else
		{
			this.item.definition.ignoreMouse = false;
		}

		this.lastDragging = this.item.isReallyDragging();

		var gobjs = GameObjectTools.getAllGameObjects(this.item.gameObject);


		// Decoration renderers are refreshed when randTicks is a multiple of 100, during the first
		// 5 ticks, or within 5 ticks of being added or deserialized.
		if(this.randTicks % 100 == 0 || this.ticks < 5 || this.lastDeserializedTicks < 5)
		{
			bool show = this.showDecorations();

			foreach(GameObject gobj in gobjs)
			{
				if(gobj == null)
				{
					continue;
				}

				if(gobj.name.Contains("decoration") && gobj.renderer != null)
				{
					gobj.renderer.enabled = show;
				}
			}
		}
	}

	/// <summary>
	/// Decorations show when attachRoot is set, when the item has a parent, or when another Item
	/// sits inside its hierarchy.
	/// </summary>
	public bool showDecorations()
	{
		if(this.attachRoot)
		{
			return true;
		}

		if(this.item.transform.parent != null)
		{
			return true;
		}

		var gobjs = GameObjectTools.getAllGameObjects(this.item.gameObject);

		foreach(var gobj in gobjs)
		{
			if(gobj == null)
			{
				continue;
			}

			if(gobj != this.item.gameObject && gobj.GetComponent("Item") != null)
			{
				return true;
			}
		}

		return false;
	}

	public bool shouldMakeKinematic()
	{
		// Items in the inventory never become kinematic, and the collision fields are left
		// untouched.
		if(this.item.inInventory())
		{
			return false;
		}

		this.collisionObject = null;
		this.collisionItem = null;

		var objects = this.collidingObjects();

		// The first pass prefers a valid object whose z lies within 0.1 of this item's z; if there
		// is none, any valid object is enough.
		foreach(GameObject go in objects)
		{
			if(this.validGameObject(go))
			{
				var pos = go.transform.position;

				if(Mathf.Abs(pos.z - this.item.transform.position.z) < 0.1f)
				{
					return true;
				}
			}
		}

		foreach(GameObject go in objects)
		{
			if(this.validGameObject(go))
			{
				return true;
			}
		}

		return false;
	}

	public List<GameObject> collidingObjects()
	{
		var ret = new Dictionary<GameObject, GameObject>();
		var gobjs = GameObjectTools.getAllGameObjects(this.item.gameObject);
		// inside works as a set of the item's own objects, so rays that hit them are skipped; ret
		// removes duplicate hits in the same way.
		var inside = new Dictionary<GameObject, GameObject>();

		foreach(GameObject go in gobjs)
		{
			inside[go] = go;
		}

		foreach(GameObject gobj in gobjs)
		{
			if(gobj == null)
			{
				continue;
			}

			var lines = this.getLines(gobj);
			float z = gobj.transform.position.z;

			if(lines != null)
			{
				var fixedLines = new List<Vector3[]>();

				foreach(var line in lines)
				{
					var start = gobj.transform.TransformPoint(line[0]);

					var stop = gobj.transform.TransformPoint(line[1]);

					// Outside the crafting screen, each endpoint's z is pushed to 0 or 20
					// depending on which side of the object's z it lies, so the ray spans that
					// whole depth range.
					if(CraftingScreen.current == null)
					{
						if(start.z < z)
						{
							start.z = 0;
						}
						else
						{
							start.z = 20;
						}

						if(stop.z < z)
						{
							stop.z = 0;
						}
						else
						{
							stop.z = 20;
						}
					}

					fixedLines.Add(new Vector3[]{start, stop});
				}

				foreach(var line in fixedLines)
				{
					var ray = new Ray();

					ray.origin = line[0];
					ray.direction = line[1] - line[0];

					// The cast length equals the segment's length, so each ray covers exactly that
					// segment.
					var distance = Vector3.Distance(line[0], line[1]);

					var hits = Physics.RaycastAll(ray, distance);

					foreach(var hit in hits)
					{
						var go = hit.collider.gameObject;

						if(inside.ContainsKey(go))
						{
							continue;
						}

						if(ret.ContainsKey(go) == false)
						{
							ret[go] = go;
						}
					}
				}
			}
		}

		var retValues = new List<GameObject>();

		foreach(GameObject go in ret.Values)
		{
			retValues.Add(go);
		}

		return retValues;
	}

	public bool collidingWith(Item other)
	{
		this.collidingObjects();
		return true;
	}

	/// <summary>
	/// Maps 0 to -0.1 and 1 to 1.0, so low corners are pushed 10% of the size beyond the box.
	/// </summary>
	public float expand(float f)
	{
		return -0.1f + 1.1f * f;
	}

	public List<Vector3[]> getLines(GameObject gobj)
	{
		if(gobj.GetComponent("BoxCollider") != null)
		{
			BoxCollider box = gobj.GetComponent("BoxCollider") as BoxCollider;

			return this.boxColliderLines(box);
		}
		else if(gobj.GetComponent("MeshFilter") != null)
		{
			MeshFilter mesh = gobj.GetComponent("MeshFilter") as MeshFilter;

			return this.meshLines(mesh.mesh);
		}

		return null;
	}

	/// <summary>
	/// Loops over the eight corner combinations and adds segments from the low corner a and the
	/// high corner b to each expanded corner c, 16 in all; for c at (1,1,1) the b-to-c segment has
	/// zero length.
	/// </summary>
	public List<Vector3[]> boxColliderLines(BoxCollider bcol)
	{
		var lines = new List<Vector3[]>();

		for(float i = 0; i <= 1; i++)
		{
			for(float j = 0; j <= 1; j++)
			{
				for(float k = 0; k <= 1; k++)
				{
					var a = this.boxColliderPosition(bcol, 0, 0, 0);
					
					var b = this.boxColliderPosition(bcol, 1, 1, 1);

					var c = this.boxColliderPosition(bcol, this.expand(i), this.expand(j), this.expand(k));

					lines.Add(new Vector3[]{a, c});

					lines.Add(new Vector3[]{b, c});
				}
			}
		}

		return lines;
	}

	/// <summary>
	/// Turns fractions into a local point as center - size/2 + fraction * size; with size 2 and
	/// center 0, a fraction of 0 gives -1, 1 gives 1 and -0.1 gives -1.2.
	/// </summary>
	public Vector3 boxColliderPosition(BoxCollider bcol, float xpos, float ypos, float zpos)
	{
		Vector3 ret = new Vector3();

		var center = bcol.center;

		ret.x = center.x - bcol.size.x / 2.0f + xpos * bcol.size.x;

		ret.y = center.y - bcol.size.y / 2.0f + ypos * bcol.size.y;

		ret.z = center.z - bcol.size.z / 2.0f + zpos * bcol.size.z;

		return ret;
	}

	/// <summary>
	/// Uses the same segment pattern as boxColliderLines, but with the mesh's local bounds.
	/// </summary>
	public List<Vector3[]> meshLines(Mesh mesh)
	{
		var lines = new List<Vector3[]>();

		for(float i = 0; i <= 1; i++)
		{
			for(float j = 0; j <= 1; j++)
			{
				for(float k = 0; k <= 1; k++)
				{
					var a = this.meshPosition(mesh, 0, 0, 0);
					
					var b = this.meshPosition(mesh, 1, 1, 1);

					var c = this.meshPosition(mesh, this.expand(i), this.expand(j), this.expand(k));

					lines.Add(new Vector3[]{a, c});

					lines.Add(new Vector3[]{b, c});
				}
			}
		}

		return lines;
	}

	public Vector3 meshPosition(Mesh m, float xpos, float ypos, float zpos)
	{
		Vector3 ret = new Vector3();

		var bounds = m.bounds;

		ret.x = bounds.center.x - bounds.size.x / 2.0f + xpos * bounds.size.x;

		ret.y = bounds.center.y - bounds.size.y / 2.0f + ypos * bounds.size.y;

		ret.z = bounds.center.z - bounds.size.z / 2.0f + zpos * bounds.size.z;

		return ret;
	}

	public bool validCollision(Collision c)
	{
		return this.validGameObject(c.collider.gameObject);
	}

	public bool validGameObject(GameObject obj)
	{
		// Climbs to the root, so any piece of an item counts as that item.
		while(obj.transform.parent != null)
		{
			obj = obj.transform.parent.gameObject;
		}

		if(obj == this.item.gameObject)
		{
			return false;
		}

		this.collisionObject = obj;

		// A root without an Item component is always a valid target; an Item in the inventory
		// never is, and a construction item is valid only under the crafting-screen rule or when
		// it is already attached.
		if(obj.GetComponent("Item") != null)
		{
			Item item = obj.GetComponent("Item") as Item;

			this.collisionItem = item;

			if(item.inInventory())
			{
				this.collisionItem = null;
				this.collisionObject = null;
				return false;
			}

			if(item.hasProperty("Construction"))
			{
				if(this.attachableInCraftingScreen && CraftingScreen.current != null)
				{
					return true;
				}

				var otherConstruction = item.getProperty("Construction") as ItemPropertyConstruction;

				if(otherConstruction.attached)
				{
					return true;
				}
			}
		}
		else
		{
			return true;
		}

		this.collisionObject = null;
		this.collisionItem = null;

		return false;
	}
}
