using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPropertyRope : ItemProperty
{
	public bool hanging;

	public ItemPropertyRope nextLink;

	public string nextLinkId = string.Empty;

	public ItemPropertyRope lastLink;

	public string lastLinkId = string.Empty;

	public float delay;

	public GameObject display;

	public float maxDist = 0.5f;

	public static bool hackYourOwn = false;

	public Vector3 lastInterpolatedPosition;

	public GameObject[] bonesArray;

	public GameObject[] notBonesArray;

	public bool showDisplay;

	/// <summary>
	/// Live link and display references are left out of serialization; links are restored from
	/// their IDs in addedOrUnserialized.
	/// </summary>
	public override string[] exceptFields()
	{
		return ArrayTools.concat<string>(base.exceptFields(), new string[]
		{
			"nextLink",
			"lastLink",
			"display",
			"bonesArray",
			"notBonesArray"
		});
	}

	public override void removed()
	{
		if (this.display != null)
		{
			UnityEngine.Object.Destroy(this.display);
		}
	}

	public override void addedOrUnserialized()
	{
		// Links are resolved from the stored IDs only when the referenced item exists.
		if (this.nextLink == null && this.nextLinkId != string.Empty && Item.getItemById(this.nextLinkId) != null)
		{
			this.nextLink = (Item.getItemById(this.nextLinkId).getProperty("Rope") as ItemPropertyRope);
		}
		if (this.lastLink == null && this.lastLinkId != string.Empty && Item.getItemById(this.lastLinkId) != null)
		{
			this.lastLink = (Item.getItemById(this.lastLinkId).getProperty("Rope") as ItemPropertyRope);
		}
	}

	public void updateDisplay()
	{
		if (this.showDisplay && this.display == null)
		{
			this.display = (UnityEngine.Object.Instantiate(Resources.Load("objects/ropedisplay")) as GameObject);
		}
		if (this.display != null)
		{
			this.display.transform.position = base.item.transform.position;
			if (this.bonesArray == null)
			{
				List<GameObject> allGameObjects = GameObjectTools.getAllGameObjects(this.display);
				List<GameObject> list = new List<GameObject>();
				List<GameObject> list2 = new List<GameObject>();
				foreach (GameObject current in allGameObjects)
				{
					if (current.name.Contains("Bone"))
					{
						list.Add(current);
					}
					else
					{
						list2.Add(current);
					}
				}
				// Non-bone objects are reversed so that the indexes from num upward, hidden when
				// the chain ends, cover the objects left over.
				list2.Reverse();
				this.bonesArray = list.ToArray();
				this.notBonesArray = list2.ToArray();
			}
			int num = 0;
			ItemPropertyRope itemPropertyRope = this;
			// Walks the chain from this link, placing one display bone per link until the bones
			// run out or a neighbour's item is gone.
			while (itemPropertyRope != null)
			{
				if (num >= this.bonesArray.Length)
				{
					break;
				}
				this.bonesArray[num].transform.position = itemPropertyRope.item.transform.position;
				if (itemPropertyRope.lastLink != null && itemPropertyRope.lastLink.item == null)
				{
					break;
				}
				if (itemPropertyRope.nextLink != null && itemPropertyRope.nextLink.item == null)
				{
					break;
				}
				if (itemPropertyRope.lastLink != null && itemPropertyRope.nextLink != null)
				{
					Vector3 position = itemPropertyRope.item.transform.position;
					Vector3 position2 = (itemPropertyRope.lastLink.item.transform.position + itemPropertyRope.nextLink.item.transform.position) / 2f;
					Vector3 b = (position + position2) / 2f;
					// This blended value is overwritten on 795, so the bone ends at the smoothed
					// midpoint b, which is kept for the next tick.
					this.bonesArray[num].transform.position = b / 2f + itemPropertyRope.lastInterpolatedPosition / 2f;
					itemPropertyRope.lastInterpolatedPosition = b;
					this.bonesArray[num].transform.position = b;
				}
				if (itemPropertyRope.nextLink != null)
				{
					this.bonesArray[num].transform.LookAt(itemPropertyRope.nextLink.item.transform.position, Vector3.forward);
					// LookAt aims the bone's z axis at the next link; the 90° turn about y lines
					// the mesh up along the rope.
					this.bonesArray[num].transform.Rotate(new Vector3(0f, 90f, 0f));
				}
				this.bonesArray[num].transform.position += Vector3.up * 0.25f;
				// Bounds are recalculated only every 100 ticks to keep the cost down.
				if (randTicks % 100 == 0)
				{
					(itemPropertyRope.item.gameObject.GetComponent("MeshFilter") as MeshFilter).mesh.RecalculateBounds();
				}
				num++;
				itemPropertyRope = itemPropertyRope.nextLink;
				if (itemPropertyRope == null)
				{
					for (int i = num; i < this.notBonesArray.Length; i++)
					{
						if (this.notBonesArray[i].renderer != null)
						{
							this.notBonesArray[i].renderer.enabled = false;
						}
					}
				}
			}
		}
	}

	public override void update()
	{
		// The physics item stays hidden; only the skinned display is drawn.
		base.item.renderer.enabled = false;
		this.updateDisplay();
		this.item.definition.ignoreCollisionWithPlayer = true;
		if (Player.current.hangingItem != null && Player.current.hangingItem.hasProperty("Rope"))
		{
			this.item.definition.ignoreCollisionWithPlayer = true;
		}
		// Within 1 unit, holding W, out of water and in the normal state grabs the rope and passes
		// the player's velocity into it.
		if (this.item.distanceToPlayer() < 1f && Input.GetKey(KeyCode.W) && this.item.underWaterAmount() <= 0.1f && Player.current.state == Player.stateNormal)
		{
			Player.current.startHang(this.item.gameObject);
			this.item.rigidbody.AddForce(Player.current.rigidbody.velocity, ForceMode.VelocityChange);
		}
	}

	public override void handlePlayerHit(Player player)
	{
	}

	public override bool ignoreDepth()
	{
		return true;
	}

	public override bool ignorePhysicsProperty(ItemProperty other)
	{
		// Collides physically only with the player.
		return !(other is ItemPropertyPlayer);
	}
}
