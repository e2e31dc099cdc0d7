/*
 * Saved pre-screen transform and flags for one crafting-screen item, used on close.
 */
using UnityEngine;

public class CraftingScreenObject
{
	public Vector3 startPosition;
	public Vector3 startScale;
	public Quaternion startRotation;
	public bool initial;
	public ColliderDefinition colliderDefinition;
	public bool resetPositionToPlayer = true;
}
