/// <summary>
/// Builds a hanging rope below a starting item, stores that item in the static field i, and returns
/// the rope's items. It adds rope items one unit apart straight down and joins each one to the item
/// above it. It can tie an end item to the last link and stops the rope's own items from colliding
/// with each other. Finally it chains every rope property, from the start through to the end item,
/// into a doubly linked list.
/// </summary>
public class SubItemInformation {
	public UnityEngine.GameObject go;
	public bool detached;
}
public class ItemConstructorRope {

	public static Item i;

	/// <summary>
	/// Returns the start item followed by the links-1 new links, top to bottom, and never the end
	/// item. With links of 0 or 1 no link is made and only _i is returned.
	/// </summary>
	public static System.Collections.Generic.List<Item> setup (Item _i, Item end, int links) {
		i = _i;

		JointConfiguration _config;
		_config = JointConfiguration.create(i);
		_config.lockMotion();
		_config.construct();
		i.getJointProperty().addJoint(_config);
		
		Item last = i;

		System.Collections.Generic.List<ItemPropertyRope> rope_properties = new System.Collections.Generic.List<ItemPropertyRope>();
		System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();
		items.Add(i);
		rope_properties.Add(i.getProperty("Rope") as ItemPropertyRope);

		i.definition.colliderEnabled = false;
		(i.getProperty("Rope") as ItemPropertyRope).showDisplay = true;
		

		for (int ii = 1; ii < links; ii ++) {
			// Link ii sits ii units below the start, so for links = 3 the links are at y-1 and
			// y-2.
			Item new_link = Item.CreateItem("rope", i.transform.position.x, i.transform.position.y-(ii*1));
			(new_link.collider as UnityEngine.SphereCollider).center = UnityEngine.Vector3.zero;

			rope_properties.Add(new_link.getProperty("Rope") as ItemPropertyRope);

			//if not hack your own mode link joints
			if (!ItemPropertyRope.hackYourOwn) {
				new_link.addProperty(new ItemPropertyJoint());
				ItemPropertyJoint joint_property = new_link.getProperty("ItemPropertyJoint") as ItemPropertyJoint;
				JointConfiguration config = JointConfiguration.create(new_link);
				config.anchor = UnityEngine.Vector3.up;
				config.axis = UnityEngine.Vector3.up;
				config.lockMotion();
				config.connect(last);
				config.construct();
				joint_property.addJoint(config);
			}
			last = new_link;

			items.Add(new_link);
		}

		if (end != null) {
			
			UnityEngine.Vector3 org = end.gameObject.transform.position;
			// While its joint to the last link is built, end is placed links units below the
			// start, which is one unit under the last link. Afterwards it goes back to its saved
			// position.
			end.gameObject.transform.position = i.transform.position + (UnityEngine.Vector3.down*links);
			
			UnityEngine.ConfigurableJoint end_joint = JointTools.configurableJoint(end.gameObject);
			JointTools.lockMotion(end_joint);
			JointTools.limitAngularMotion(end_joint,15);
			JointTools.connect(end_joint,last.gameObject);
			
			
			end.gameObject.transform.position = org;
			
			// This second joint on end is locked but is not connected to anything here.
			UnityEngine.ConfigurableJoint end_joint_2 = JointTools.configurableJoint(end.gameObject);
			JointTools.lockMotion(end_joint_2);
			
			rope_properties.Add(end.getProperty("Rope") as ItemPropertyRope);
		}







		GameObjectTools.IgnoreCollisionBetweenMonoGroup<Item>(items);




		ItemPropertyRope[] all = rope_properties.ToArray();


		// The first property gets no lastLink and the last gets no nextLink. Each neighbour's item
		// definition id is copied next to the reference.
		for (int ii = 0; ii < all.Length; ii ++) {
			if (ii>0) {
				all[ii].lastLink = all[ii-1];
				all[ii].lastLinkId = all[ii].lastLink.item.definition.id;
			}
			if (ii<all.Length-1) {
				all[ii].nextLink = all[ii+1];
				all[ii].nextLinkId = all[ii].nextLink.item.definition.id;
			}
		}
		
		return items;
	}

}
