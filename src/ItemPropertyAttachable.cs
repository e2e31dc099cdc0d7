/*
 * Lets an item attach onto named points of another item in the editor. AttachPoint lists the
 * attach classes a point accepts. editorCombines offers one attach option for each matching point
 * on an item with AttachPoints, and registers points within snap reach as snap locations.
 * editorCombine moves the item onto the chosen point's object and makes it the other item's child.
 * It then turns off collisions between the two items and between each of them and the player.
 */
using UnityEngine;
using System.Collections.Generic;
public class AttachPoint {
	public string name;
	public List<string> attachClasses = new List<string>();
	public bool validForClass(string attachClass) {
		// Exact, case-sensitive string match; a point with no classes accepts nothing.
		foreach(string s in attachClasses) {
			if(s==attachClass) {
				return true;
			}
		}
		return false;
	}
}
public class ItemPropertyAttachable : ItemProperty {
	public string attachClass = string.Empty;
	public override void editorUpdate() {
	}
	public override List<EditorCombineInformation> editorCombines(Item i) {
		// Items without AttachPoints give null, as the base does; with it, a list is returned even
		// if it is empty.
		if(i.hasProperty("AttachPoints")) {
			List<EditorCombineInformation> returnThis = new List<EditorCombineInformation>();
			ItemPropertyAttachPoints ipap = i.getProperty("AttachPoints") as ItemPropertyAttachPoints;
			List<AttachPoint> points = ipap.getPointsFor(attachClass);
			foreach(AttachPoint ap in points) {
				Debug.Log(ap.name);
				GameObject attachGameObject = ipap.pointGameObject(ap);
				// Points without an object, or a property without an item, are logged and skipped
				// instead of offered.
				if(attachGameObject==null) {
					Debug.Log("Null attachable");
				}
				else if(item==null) {
					Debug.Log("Null item");
				}
				else {
					float distance = Vector3.Distance(attachGameObject.transform.position,item.transform.position);
					// Points within the snap reach become snap locations, but every point is still
					// offered as an option.
					if(distance<SnapHelper.reach) {
						item.snapHelper.addLocation(attachGameObject.transform.position,attachGameObject.transform.rotation);
					}
					EditorCombineInformation eci = editorCombineInformation(i,attachGameObject,"attach");
					returnThis.Add(eci);
				}
			}
			return returnThis;
		}
		return null;
	}
	public override void editorCombine(Item i,GameObject gobj) {
		// Frees any slot the item occupies before it becomes a child of the other item.
		if(item.slot!=null) {
			item.slot.item = null;
			item.slot = null;
		}
		Debug.Log("attaching to: "+gobj.name);
		item.transform.position = gobj.transform.position;
		item.transform.rotation = gobj.transform.rotation;
		i.addChild(item);
		Audio.playSound("item_combine",item.gameObject);
		Particles.spawnOnce("CraftAttachParticles",item.gameObject);
		GameObjectTools.IgnoreCollisionNotStupid(item.gameObject.collider,Player.current.collider);
		GameObjectTools.IgnoreCollisionNotStupid(i.gameObject.collider,Player.current.collider);
		GameObjectTools.IgnoreCollisionNotStupid(item.gameObject.collider,i.gameObject.collider);
		item.definition.ignoreCollisionWithPlayer = true;
	}
}
