/*
 * Builds a pier: a flat deck of planks at depth 10 along the box top, then one vertical post at
 * depth 12 under each plank, down to the first solid block or about 30 units.
 */
using UnityEngine;

public class PrefabPier : PrefabBase
{
	public override void create ()
	{
		Debug.Log("Trying to create pier");
		
		PrefabBase.depth = 10;

		createPlankStretch(x, y + height, x + width, y + height);
		


		PrefabBase.depth = 12;

		int[] planks = getPlankLength(x, y + height, x + width, y + height);

		Debug.Log(planks.Length);
		
		float gapDistance = 0;
		
		for (int i = 0; i < planks.Length; i++)
		{
			// A 4-unit plank adds 4.1, matching the deck's link spacing.
			gapDistance += planks[i] * 4.1f / 4;
			
			int bottom = (int)(y + this.height);
			
			while (true)
			{
				bottom--;
				if (BlockMap.current.anythingAtWorldSpace((int)(x + gapDistance), bottom))
					break;
				if (bottom < y + this.height - 30)
					break;
			}
			
			createPlankStretch(x + gapDistance + 0.1f, this.y + this.height, x + gapDistance, bottom);
		}
	}
}
