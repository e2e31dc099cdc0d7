/*
 * Moves a swimming animal toward a point with a slow turn. swimTowards aims the model with LookAt
 * plus rotateVector and turns by rotateSpeed of the remaining angle per call. It then moves by at
 * most `speed` units and cancels rigidbody velocity. It also publishes fromToRotation and
 * distanceDot for other code to read. updateMovement and idleSwim do nothing.
 */
using UnityEngine;

public class AnimalMovementSwim : AnimalMovement {
	public float rotateSpeed = 0.01f;
	/// <summary>
	/// A quarter turn about y, applied after LookAt to line the model up with the direction of
	/// travel.
	/// </summary>
	public Vector3 rotateVector = Vector3.up * 90;

	public Quaternion fromToRotation;
	public float distanceDot;

	public override void updateMovement() {
    }

    public void idleSwim()
    {
    }

    public void swimTowards(Vector3 position,float speed) {

		Quaternion a = item.gameObject.transform.rotation;

		item.gameObject.transform.LookAt(position);
		item.gameObject.transform.Rotate(rotateVector);

		Quaternion b = item.gameObject.transform.rotation;

		float angle = 0;
		Vector3 axis;

		a.ToAngleAxis(out angle,out axis);

		Vector3 am;

		b.ToAngleAxis(out angle,out am);


		fromToRotation = Quaternion.FromToRotation(axis,am);

		// Dot of current and target rotation; its magnitude nears 1 as the two rotations align.
		distanceDot = Quaternion.Dot(a,b);

		// At the default 0.01, each call closes only 1% of the remaining angle, so turns take many
		// calls.
		item.gameObject.transform.rotation = Quaternion.Slerp(a,b,rotateSpeed);






		float bangle = 0;
		Vector3 baxis;

		a.ToAngleAxis(out bangle,out baxis);

		Vector3 bam;

		b.ToAngleAxis(out bangle,out bam);


		item.gameObject.transform.position = Vector3.MoveTowards(item.gameObject.transform.position,position,speed);

		// Velocity is zeroed so that only MoveTowards moves the animal and physics adds no drift.
		item.gameObject.rigidbody.velocity = Vector3.zero;
		Debug.DrawLine(item.gameObject.transform.position,position);
	}
}
