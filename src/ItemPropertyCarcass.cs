/*
 * When added, turns each child object whose name lacks base into an item of its own without a
 * rigidbody, keeping that child's scale. Afterwards it stops all objects under the carcass from
 * colliding with each other.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemPropertyCarcass : ItemProperty {
	public override void added() {
		List<GameObject> objects = GameObjectTools.getChildrenList(item.gameObject);
		foreach(GameObject g in objects) {
			if(g.name.IndexOf("base")!=-1) {
				continue;
			}
			// Scale is read before CreateItemFromExisting and written into the new item's
			// definition afterwards.
			Vector3 scaleCopy = g.transform.localScale;
			Item createdItem = Item.CreateItemFromExisting(g);
			Object.Destroy(createdItem.rigidbody);
			MeshFilter mf = g.GetComponent("MeshFilter") as MeshFilter;
			mf.mesh.RecalculateBounds();
			createdItem.definition.scale = scaleCopy;
		}
		GameObjectTools.IgnoreCollisionBetweenGroup(GameObjectTools.getAllGameObjects(item.gameObject));
	}

}
