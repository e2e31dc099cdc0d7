/*
 * Keeps the configurable joints attached to an item. Each joint is wrapped in a JointInformation
 * that pairs a JointConfiguration with its live joint and its owning property. Joints are added
 * from configurations, matched to other items by connected item id, and destroyed singly or all
 * together. After loading, deserialized rebuilds each live joint from its configuration and sets
 * the owner again, filling the two fields that JointInformation.exceptFields names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPropertyJoint : ItemProperty {
	
	public List<JointInformation> joints;
	
	public ItemPropertyJoint() {
		joints = new List<JointInformation>();
	}
	
	public bool joinsWith(Item i){
		foreach(JointInformation j in joints){
			if(j.jointConfiguration.connectedItemId == i.definition.id){
				return true;
			}
		}
		return false;
	}
	
	public void addJoint(JointConfiguration joint){
		JointInformation ji = new JointInformation();
		ji.jointConfiguration = joint;
		ji.joint = joint.joint;
		ji.ipj = this;
		
		// defaultPosition is recorded only when the joint has a connected body; otherwise it keeps
		// the default Quaternion.
		if(joint.joint.connectedBody != null){
			ji.defaultPosition = joint.joint.connectedBody.transform.rotation;
		}
		
		joints.Add(ji);
	}
	
	
	public void removeAllJoints(){
		// Iterates a copy because removeJoint removes entries from joints during the loop.
		foreach(JointInformation j in Tools.clone(joints)){
			removeJoint(j);
		}
	}
	
	public void removeJointToItem(Item i){
		foreach(JointInformation j in Tools.clone(joints)){
			// A null item selects the joints whose connected item id is empty.
			if(i == null){
				if(j.jointConfiguration.connectedItemId == string.Empty){
					removeJoint(j);	
				}
			}else{
				if(j.jointConfiguration.connectedItemId == i.definition.id){
					removeJoint(j);
				}
			}
		}
	}

	public void removeJoint(JointInformation jint){
		GameObject.Destroy(jint.joint);	
		joints.Remove(jint);
	}


	public override void update ()
	{		
		base.update ();
		
	}
	
	
	
	
	public override void deserialized(){		
		foreach(JointInformation j in joints){
			j.jointConfiguration.deserialize();
			j.joint = j.jointConfiguration.joint;
			j.ipj = this;
		}
	}
	


}


public class JointInformation{
	
	public JointConfiguration jointConfiguration;
	
	public ConfigurableJoint joint;
	public ItemPropertyJoint ipj;
	public Quaternion defaultPosition;
	
	
	public JointInformation(){
		
		
	}
	
	
	public string[] exceptFields(){
		return new string[]{"joint", "ipj"};
	}
	
	
	
}
