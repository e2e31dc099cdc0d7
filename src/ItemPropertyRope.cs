/*
 * Makes an item one link of a rope. Links form a doubly linked chain through nextLink and
 * lastLink, which are kept as item ids and resolved back to rope properties in
 * addedOrUnserialized. A link with showDisplay builds a boned rope model and walks the chain from
 * itself each tick, placing one bone per link and hiding leftover parts. Each link item is hidden
 * and ignores player collision. The player can hang on it by holding W when close, mostly above
 * water and in normal state.
 */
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
	/// References and display objects are excluded; only the id strings describe the links.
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
		// A link is resolved only when it is unset, its id is non-empty and an item with that id
		// exists; otherwise it stays null.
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
			// Bone and non-bone lists are built once per display and then reused.
			if (this.bonesArray == null)
			{
				List<GameObject> allGameObjects = GameObjectTools.getAllGameObjects(this.display);
				List<GameObject> bones = new List<GameObject>();
				List<GameObject> notBones = new List<GameObject>();
				foreach (GameObject part in allGameObjects)
				{
					if (part.name.Contains("Bone"))
					{
						bones.Add(part);
					}
					else
					{
						notBones.Add(part);
					}
				}
				// Non-bone objects are reversed so that the indexes from the count of placed bones
				// upward, hidden when the chain ends, cover the objects left over.
				notBones.Reverse();
				this.bonesArray = bones.ToArray();
				this.notBonesArray = notBones.ToArray();
			}
			int bone = 0;
			ItemPropertyRope link = this;
			// Places bones until the chain ends, the bones run out, or a neighbouring link has
			// lost its item.
			while (link != null)
			{
				if (bone >= this.bonesArray.Length)
				{
					break;
				}
				this.bonesArray[bone].transform.position = link.item.transform.position;
				if (link.lastLink != null && link.lastLink.item == null)
				{
					break;
				}
				if (link.nextLink != null && link.nextLink.item == null)
				{
					break;
				}
				// Inner links are smoothed halfway toward their neighbours' midpoint: a link at y
				// 0 with neighbours at 0 and 2 gives y 0.5.
				if (link.lastLink != null && link.nextLink != null)
				{
					Vector3 position = link.item.transform.position;
					Vector3 neighbourMidpoint = (link.lastLink.item.transform.position + link.nextLink.item.transform.position) / 2f;
					Vector3 b = (position + neighbourMidpoint) / 2f;
					// This blended value is overwritten two lines below, so the bone ends at the
					// smoothed midpoint b, which is kept for the next tick.
					this.bonesArray[bone].transform.position = b / 2f + link.lastInterpolatedPosition / 2f;
					link.lastInterpolatedPosition = b;
					this.bonesArray[bone].transform.position = b;
				}
				if (link.nextLink != null)
				{
					// Aims the bone at the next link, then turns it 90 degrees about y.
					this.bonesArray[bone].transform.LookAt(link.nextLink.item.transform.position, Vector3.forward);
					this.bonesArray[bone].transform.Rotate(new Vector3(0f, 90f, 0f));
				}
				this.bonesArray[bone].transform.position += Vector3.up * 0.25f;
				if (randTicks % 100 == 0)
				{
					(link.item.gameObject.GetComponent("MeshFilter") as MeshFilter).mesh.RecalculateBounds();
				}
				bone++;
				link = link.nextLink;
				if (link == null)
				{
					// After the last link, notBones from index bone upward are hidden; for
					// example, 5 links hide entries 5 and above.
					for (int i = bone; i < this.notBonesArray.Length; i++)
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
		base.item.renderer.enabled = false;
		this.updateDisplay();
		this.item.definition.ignoreCollisionWithPlayer = true;
		if (Player.current.hangingItem != null && Player.current.hangingItem.hasProperty("Rope"))
		{
			this.item.definition.ignoreCollisionWithPlayer = true;
		}
		// Hanging needs distance under 1, W held, at most 0.1 underwater and normal state; the
		// link then takes on the player's velocity.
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
		// Physics with other properties is ignored, except for the player's.
		return !(other is ItemPropertyPlayer);
	}
}
