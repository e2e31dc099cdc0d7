/*
 * Moves a flying animal toward a point. Each flyTowards call turns it 40% of the way toward facing
 * the target, then moves it straight toward the target by at most `speed` units.
 */
using UnityEngine;

public class AnimalMovementFly : AnimalMovement {
	public AnimalMovementFly() {
	}

	public void flyTowards(Vector3 position, float speed) {
		if (item == null) {
			return;
		}

		Quaternion a = item.gameObject.transform.rotation;
		
		// LookAt is applied only to read the full target rotation into b; the next lines blend
		// from the saved rotation a.
		item.gameObject.transform.LookAt(position);
		
		Quaternion b = item.gameObject.transform.rotation;
		
		item.gameObject.transform.rotation = Quaternion.Slerp(a,b,0.4f);
		
		float angle = 0;
		Vector3 axis;
		
		a.ToAngleAxis(out angle,out axis);
		
		Vector3 am;
		
		b.ToAngleAxis(out angle,out am);
		
		
		item.gameObject.transform.position = Vector3.MoveTowards(item.gameObject.transform.position,position,speed);

	}
}
