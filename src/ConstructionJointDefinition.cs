/*
 * Holds flags that ItemPropertyConstructionJoint.setAttachedTo reads when it builds a joint.
 */
using UnityEngine;

public class ConstructionJointDefinition
{
	public bool allowMultiple;
	public bool motor;
	public bool stopFloat = true;

	public ConstructionJointDefinition()
	{
	}
}
