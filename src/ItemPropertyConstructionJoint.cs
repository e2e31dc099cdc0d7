/*
 * Builds and removes the joints that hold a construction item to other items, kept in the item's
 * joint property; update drops joints whose connected item is being dragged.
 */
using UnityEngine;

public class ItemPropertyConstructionJoint : ItemProperty
{
	public ItemPropertyConstructionJoint()
	{
	}

	public string attachItemId;

	/// <summary>
	/// A null argument removes every joint; otherwise only joints whose connected body is that
	/// item's rigidbody are removed. The loop walks a clone because removeJoint runs inside it.
	/// </summary>
	public void destroyAttachments(Item i)
	{
		var joints = this.item.getJointProperty();

		foreach(var ji in Tools.clone(joints.joints))
		{
			bool destroy = (i == null);

			if(destroy == false && i.rigidbody == ji.joint.connectedBody)
			{
				destroy = true;
			}

			if(destroy)
			{
				joints.removeJoint(ji);
			}
		}
	}

	public override void update()
	{
		var joints = this.item.getJointProperty();

		if(ConstructionScreen.current != null)
		{
			foreach(var ji in Tools.clone(joints.joints))
			{
				if(ji.joint.connectedBody != null)
				{
					var other = ji.joint.connectedBody.gameObject.GetComponent("Item") as Item;

					if(other.isReallyDragging())
					{
						joints.removeJoint(ji);	
					}
				}
			}
		}
	}

	/// <summary>
	/// Without a definition, floating is turned off and earlier attachments are cleared; angular
	/// motion is also locked unless the construction property uses attachAsJoint.
	/// </summary>
	public void setAttachedTo(Item i, bool attached = true, ConstructionJointDefinition def = null)
	{
		var joints = this.item.getJointProperty();
		bool useStopFloat = true;

		if(def != null)
		{
			useStopFloat = def.stopFloat;
		}

		if(useStopFloat)
		{
			if(i != null)
			{
				i.definition.shouldFloatInWater = false;
			}

			this.item.definition.shouldFloatInWater = false;
		}

		if(def != null ? !def.allowMultiple : true)
		{
			this.destroyAttachments(i);
		}

		if(attached)
		{
			var jc = JointConfiguration.create(this.item);

			jc.lockMotion();

			if(def != null ? def.motor : false)
			{
				jc.motor(1000000, 200, 10);
			}

			if(i != null)
			{
				var construction = this.item.getProperty("Construction") as ItemPropertyConstruction;

				if(construction.attachAsJoint == false)
				{
					jc.lockAngularMotion();
				}

				jc.connect(i);
			}

			jc.construct();

			joints.addJoint(jc);
		}
	}

	public bool isAttached()
	{
		var joints = this.item.getJointProperty();

		return joints.joints.Count > 0;
	}
}
