/*
 * Hangs a rope between rope items at the box's top and bottom, with links growing as the square
 * root of height, e.g. height 16 gives 14.
 */
using UnityEngine;

public class PrefabVines : PrefabBase {

	public override void create()
	{
		y = y + 0.5f;
		Debug.Log("creating vines");
		
		float sizem = Mathf.Sqrt(this.height);
		int links = (int)(sizem * 3.5f);
		
		Item top = Item.CreateItem("rope", x, y + this.height);
		Item bottom = Item.CreateItem("rope", x, y);
		
		ItemConstructorRope.setup(top, bottom, links);
	}
}
