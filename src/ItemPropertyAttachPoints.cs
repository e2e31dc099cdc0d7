using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named child objects of an item that attachable items of the listed classes can go onto.
/// </summary>
public class ItemPropertyAttachPoints : ItemProperty {

	public List<AttachPoint> points = new List<AttachPoint>();

	public void addPoint(string name, string[] attachClasses){
		AttachPoint point = new AttachPoint();
		point.name = name;
		point.attachClasses.AddRange(attachClasses);
		points.Add(point);
	}

	public List<AttachPoint> getPointsFor(string attachClass){
		List<AttachPoint> valid = new List<AttachPoint>();
		foreach(AttachPoint point in points){
			if(point.validForClass(attachClass)){
				valid.Add(point);
			}
		}
		return valid;
	}

	public GameObject pointGameObject(AttachPoint point){
		return GameObjectTools.findChild(item.gameObject, point.name);
	}
}
