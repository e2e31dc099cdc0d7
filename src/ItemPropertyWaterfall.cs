/*
 * Keeps the waterfall sound playing and tops up the falling water. On each update, while fewer
 * Water items exist than the configured detail target, it spawns one drop up to 0.2 right of the
 * source and 1 above it. The drop starts with zero velocity and is set to recycle at its spawn
 * point.
 */
using UnityEngine;
using System;

public class ItemPropertyWaterfall : ItemProperty {
	public int direction;
	public int createdCount;
	
	public ItemPropertyWaterfall() {
		
	}
	
	/// <summary>
	/// Counts every item in the world that has a Water property, including drops from other
	/// waterfalls.
	/// </summary>
	public int countWater() {
		int count = 0;
		foreach (Item other in Item.allItems) {
			if (other.hasProperty("Water")) {
				count++;
			}
		}
		
		return count;
	}

	
	public override void update() {
		base.update();
		
		Audio.setSoundPlaying("waterfall_**", this.item.gameObject, true);
		
		var targetWater = GameConfig.detailWaterfallWater;
		
		if (randTicks % 1 == 0 && countWater() < targetWater) {
			createdCount++;
			var spawned = Item.CreateItem("water", item.transform.position.x + UnityEngine.Random.Range(0f, .2f), item.transform.position.y + 1f);
			
			spawned.rigidbody.velocity = Vector3.zero;
			
			ItemPropertyWater water = spawned.getProperty("Water") as ItemPropertyWater;
			
			water.createdPosition = spawned.transform.position;
			water.recycleAtPosition = true;
		}		
	}
}
