/*
 * When a block with a behaviour starts, it has a one-in-four chance of spawning a random overlay
 * prefab from the "boxes/" resources. The overlay is scaled, offset from the block by the
 * behaviour's overlay location, tilted toward that offset and added to the current level's
 * decorations.
 */
using System;
using UnityEngine;

public class Block : MonoBehaviour
{
	
	private void Start()
	{
		if (this.behaviour == null)
		{
			return;
		}
		// The integer Random.Range(0, 4) returns 0 to 3, so matching 2 picks about a quarter of
		// blocks.
		if (this.behaviour.overlayPossibilities.Length > 0 && UnityEngine.Random.Range(0, 4) == 2)
		{
			string overlay = this.behaviour.overlayPossibilities[UnityEngine.Random.Range(0, this.behaviour.overlayPossibilities.Length)];
			UnityEngine.Object prefab = Resources.Load("boxes/" + overlay);
			if (prefab == null)
			{
				return;
			}
			GameObject overlayObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			overlayObject.transform.localScale = new Vector3(2.55f, 2.55f, 2.55f);
			overlayObject.transform.position = new Vector3(base.transform.position.x + this.behaviour.overlayLocationX * 0.5f, base.transform.position.y + this.behaviour.overlayLocationY * 0.7f, base.transform.position.z);
			float angle = Mathf.Atan2(this.behaviour.overlayLocationX, this.behaviour.overlayLocationY) * 180f / Mathf.PI;
			Level.current.decorations.Add(overlayObject);
			overlayObject.transform.eulerAngles += new Vector3(angle, 0f, 0f);
		}
	}
	

	private void Update()
	{
	}
	
	public int x;
	
	public int y;
	
	public BlockMap map;
	
	public BlockBehaviour behaviour;
	
	public int num;
	
	public bool destroyed;
	
	public GameObject particles;
	
	public int ticks;
	
	public bool onLeft;
	
	public bool onRight;
	
	public bool onTop;
	
	public bool onBottom;
}
