/*
 * Treats an item built from child pieces as a composite that can be measured, linked to anchor
 * items and split in two. While the item is dragged, update ranks the items that have an Anchor
 * property by edgeDistanceTo, keeps the two nearest, and tests both ends of the piece against
 * them. addedOrUnserialized moves collision from the root box collider onto the children.
 * destroyMouseOver and destroyRandomPiece move children into a new Item and hand a joint's anchor
 * over to it, and swapParent decides which side each decoration child joins.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ItemPropertyComposite : ItemProperty
{
	
	public ItemPropertyComposite()
	{
	}

	/// <summary>
	/// Counts every object in the hierarchy whose name contains "woodstick", so a composite of four
	/// sticks gives 4; null entries are skipped.
	/// </summary>
	public float getWidth()
	{
		List<GameObject> gobjs = GameObjectTools.getAllGameObjects(this.item.gameObject);

		int width = 0;

		foreach(GameObject gobj in gobjs)
		{
			if(gobj == null)
			{
				continue;
			}

			if(gobj.name.Contains("woodstick"))
			{
				width++;
			}
		}

		return width;
	}

	public override void update()
	{
		base.update();

		if(item.dragging)
		{
			float width = this.getWidth();

			foreach(Item other in this.validAnchors())
			{
				// The two ends lie width/2 along the item's local x axis; with width 4 they are x
				// = 2 and x = -2.
				var points = new float[]{width / 2.0f, -width/2.0f};

				foreach(float x in points)
				{
					Vector3 pos = item.gameObject.transform.TransformPoint(new Vector3(x, 0, 0));

					Debug.DrawLine(pos, pos + (Vector3.right * x));

					float distance = Vector3.Distance(pos, other.transform.position);

					// An anchor within 2 world units of either end gets
					// shouldAttachWhenNotDragging set to 0.
					if(distance < 2.0f)
					{
						ItemPropertyAnchor ipa = other.getProperty("Anchor") as ItemPropertyAnchor;
						ipa.shouldAttachWhenNotDragging = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Collects every item with an Anchor property, sorts them by edgeDistanceTo and drops all but
	/// the first two, so at most the two nearest anchors are returned.
	/// </summary>
	public List<Item> validAnchors()
	{
		List<Item> items = new List<Item>();

		foreach(Item other in Item.allItems)
		{
			if(other.hasProperty("Anchor"))
			{
				items.Add(other);
			}
		}

		items.Sort(this.CompareItems);

		while(items.Count > 2)
		{
			items.RemoveAt(items.Count - 1);
		}

		return items;
	}

	public int CompareItems(Item a, Item b)
	{
		if(this.edgeDistanceTo(a) < edgeDistanceTo(b))
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Returns the smallest distance from a's position to five points at local z = -2 to 2; -1
	/// means nothing has been measured yet, and since distances are never negative the first point
	/// always replaces it.
	/// </summary>
	public float runDistanceTo(Item a)
	{
		float distance = -1.0f;

		var points = new float[]{-2, -1, 0, 1, 2};

		foreach(float z in points)
		{
			Vector3 pos = this.item.gameObject.transform.TransformPoint(new Vector3(0, 0, z));

			float dist = Vector3.Distance(pos, a.transform.position);

			if(dist < distance || distance < 0)
			{
				distance = dist;
			}
		}

		return distance;
	}


	/// <summary>
	/// Uses the same nearest-point scheme as runDistanceTo, but over the two local points x = 2 and
	/// x = -2.
	/// </summary>
	public float edgeDistanceTo(Item a)
	{
		float distance = -1.0f;

		var points = new float[]{2, -2};

		foreach(float x in points)
		{
			Vector3 pos = this.item.gameObject.transform.TransformPoint(new Vector3(x, 0, 0));

			float dist = Vector3.Distance(pos, a.transform.position);

			if(dist < distance || distance < 0)
			{
				distance = dist;
			}
		}

		return distance;
	}

	public override void added()
	{
		base.added();

		if(this.item.gameObject.transform.childCount == 0)
		{
			return;
		}
	}

	/// <summary>
	/// Once the item has children, its root box collider is shrunk to 0.01 and disabled, so
	/// collision comes from the children.
	/// </summary>
	public override void addedOrUnserialized()
	{
		if(this.item.gameObject.transform.childCount > 0)
		{
			if(this.item.collider is BoxCollider)
			{
				(this.item.collider as BoxCollider).size = (Vector3.one) * 0.01f;

				(this.item.collider as BoxCollider).enabled = false;
			}
		}

		// For items whose name has no "tree", each direct child that has no collider and is not a
		// decoration gets a new BoxCollider; for definitions named "fat", that collider's size is
		// scaled by collisionScale.
		if(this.item.name.ToLower().Contains("tree") == false)
		{
			for(int i = 0; i < this.item.gameObject.transform.childCount; i++)
			{
				GameObject go = this.item.gameObject.transform.GetChild(i).gameObject;

				if(go.collider == null && go.name.Contains("decoration") == false)
				{
					BoxCollider col = go.AddComponent("BoxCollider") as BoxCollider;

					if(this.item.definition.name.Contains("fat"))
					{
						col.size = Tools.multiplyVectors(col.size, this.item.definition.collisionScale);
					}
				}
			}
		}
	}

	/// <summary>
	/// Detaches the last child, makes it an Item of its own and removes the item's last joint; if
	/// that joint sat on another object, the base item's anchor attaches the new item.
	/// </summary>
	public void destroyRandomPiece()
	{
		var children = GameObjectTools.getChildren(this.item.gameObject);
		var go = children[children.Length - 1];

		go.transform.parent = null;

		Item newItem = Item.CreateItem(go);

		var joints = this.item.getJoints();
		var jc = joints[joints.Length - 1];
		jc.ipj.removeJoint(jc);

		if(jc.joint.gameObject != this.item.gameObject)
		{
			var ipa = (ItemPropertyAnchor)jc.jointConfiguration.baseItem.getProperty("ItemPropertyAnchor");

			ipa.attach(newItem);
		}
	}

	public override bool ignorePhysicsProperty(ItemProperty other)
	{
		if(other is ItemPropertyAnchor)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Splits the item after the last child under the pointer; children after that index (for
	/// other items than trees, up to it) move to a new item of the same definition.
	/// </summary>
	public void destroyMouseOver()
	{
		CachedAccess.reset(this.item.gameObject);

		var children = GameObjectTools.getChildren(this.item.gameObject);

		// sever stays 0 when no child is under the pointer; when several children are hovered, the
		// last one wins.
		int sever = 0;

		int i;

		for(i = 0; i < children.Length; i++)
		{
			if(UITools.mouseOver(children[i]))
			{
				sever = i;
			}
		}

		// When the last child is hovered, nothing lies after it, so no split happens.
		if(sever == children.Length - 1)
		{
			return;
		}

		if(this.item.name.IndexOf("tree") == -1)
		{
			// Non-tree items are reversed so the split side is counted from the other end; the
			// index moves with them, so the split stays just after the hovered child.
			children = Tools.reverse(children);
			// Worked case: with 5 children and child 1 hovered, sever becomes 5 - 2 - 1 = 2 in the
			// reversed array, whose entries 3 and 4 are the original children 1 and 0, and those
			// two move.
			sever = children.Length - 2 - sever;
		}

		// The new item starts at this item's x, y and rotation; its own starting children are
		// destroyed at once, so it holds only the moved pieces.
		Item newItem = Item.CreateItem(this.item.definition.name, this.item.gameObject.transform.position.x, this.item.gameObject.transform.position.y);

		if(newItem == null)
		{
			return;
		}

		newItem.transform.rotation = this.item.gameObject.transform.rotation;

		foreach(GameObject go in GameObjectTools.getChildren(newItem.gameObject))
		{
			GameObject.DestroyImmediate(go);
		}

		CachedAccess.reset(newItem.gameObject);

		for(i = sever + 1; i < children.Length; i++)
		{
			// A decoration child moves only when swapParent finds it nearer the moving side; every
			// other child after sever moves.
			if(children[i].name.Contains("decoration"))
			{
				if(this.swapParent(i, children, sever))
				{
					children[i].transform.parent = newItem.gameObject.transform;
				}
			}
			else
			{
				children[i].transform.parent = newItem.gameObject.transform;
			}
		}

		if(this.item.name.IndexOf("tree") == -1)
		{
			this.item.helper.resetCenter();
			newItem.helper.resetCenter();
		}

		var joints = this.item.getJoints();

		if(joints.Length == 0)
		{
			return;
		}

		// Only the last joint is considered; if its base item lies left of this item (smaller x),
		// the joint stays and the method stops.
		var jp = joints[joints.Length - 1];

		if(jp.jointConfiguration.baseItem.transform.position.x < this.item.transform.position.x)
		{
			return;
		}
		else
		{
			if(this.item.name.IndexOf("tree") == -1)
			{
				jp.ipj.removeJoint(jp);
			}
			else
			{
				// For trees the joint is kept, and every item whose definition name contains
				// "coconut" instead loses its joints and is hidden, destroyed and flagged for
				// removal; the loop walks a copy of Item.allItems while doing so.
				foreach(Item coconut in Tools.clone(Item.allItems))
				{
					if(coconut.definition.name.Contains("coconut"))
					{
						coconut.getJointProperty().removeAllJoints();
						coconut.renderer.enabled = false;
						coconut.destroy();
						coconut.definition.scale *= 0.01f;
						GameObject.Destroy(coconut.gameObject);
						coconut._shouldRemove = true;
					}
				}
			}

			var ipa = (ItemPropertyAnchor)jp.jointConfiguration.baseItem.getProperty("ItemPropertyAnchor");

			if(ipa != null)
			{
				ipa.attach(newItem);
			}
		}
	}

	/// <summary>
	/// Splits the non-decoration children into A (index up to severPoint, staying) and B (after it,
	/// moving), then returns true when child i is strictly nearer B; on a tie it stays with A.
	/// </summary>
	public bool swapParent(int i, GameObject[] children, int severPoint)
	{
		List<GameObject> A = new List<GameObject>();

		List<GameObject> B = new List<GameObject>();

		for(int j = 0; j < children.Length; j++)
		{
			if(children[j].name.Contains("decoration"))
			{
				continue;
			}

			if(j <= severPoint)
			{
				A.Add(children[j]);
			}
			else
			{
				B.Add(children[j]);
			}
		}

		float distanceFromA = GameObjectTools.closestGameObjectDistance(children[i], A);
		float distanceFromB = GameObjectTools.closestGameObjectDistance(children[i], B);

		return distanceFromA > distanceFromB;
	}
}
