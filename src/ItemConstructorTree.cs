/*
 * Turns an item into a tree and replaces the static fields i and branchList on each call. It
 * shrinks the root collider, fixes its depth and drag limits, and converts each existing child
 * object into an item. It grows four rings of randomly chosen, turned and scaled branch items
 * parented to the root, and stops every object in the tree from colliding with the others. The
 * root is then given a locked, motorised joint. A base item named after the tile under the tree is
 * placed at its foot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemConstructorTree {

	public static Item i;
	public static float offx = 0.6f;
	public static float offy = 8.4f;
	public static List<GameObject> branchList;



	public static void setup (Item _i) {
		// The tile is read from the item's position before any of it changes.
		string tile = Level.current.getUnderneathTileType(_i.transform.position.x,_i.transform.position.y);


		i = _i;

		BoxCollider bc = (BoxCollider)i.collider;
		bc.size = new Vector3(0.01f, 0.01f, 0.01f);

		i.definition.zdepth = 10;

		Vector3 t = i.transform.position;
		t.z = i.definition.zdepth;
		i.transform.position = t;
		i.definition.dragUsingPhysics = true;
		i.definition.dragPhysicsMax = new Vector3(0.4f,1,0);

		// Random.Range with ints excludes the maximum, so each ring has 5 to 7 branches and the
		// tree has 20 to 28 in all.
		int branchCt = UnityEngine.Random.Range(5,8);

		branchList = new List<GameObject>();

		List<GameObject> items = new List<GameObject>();
		for (int n = 0; n < i.gameObject.transform.childCount; n ++) {
			items.Add(i.gameObject.transform.GetChild(n).gameObject);
		}

		foreach (GameObject item in items) {
			Item child = Item.CreateItem(item);
			if (child.rigidbody != null) {
				child.rigidbody.useGravity = false;
			}
			child.definition.solidInCraftingScreen = true;
			GameObjectTools.IgnoreCollisionNotStupid(i.gameObject.collider,item.collider);
		}


		// Every ordered pair is visited, so each pair of children is passed twice.
		foreach (GameObject item in items) {
			foreach (GameObject item_other in items) {
				if (item_other != item) {
					GameObjectTools.IgnoreCollisionNotStupid(item.collider,item_other.collider);
				}
			}
		}


		for (int n = 0; n<4;n++) {


		for (int nn = 0; nn < branchCt; nn++) {
			string p = new string[]{"treebranch","treebranch1","treebranch2"}[UnityEngine.Random.Range(0,3)];
			Item branch = Item.CreateItem(p,0,0);

			GameObject branchObject = branch.gameObject;



			branchList.Add(branchObject);
			float b = UnityEngine.Random.Range(-20,20);

			branchObject.transform.position = i.transform.position + (Vector3.up*offy) + (Vector3.right*offx);

			// Branches in a ring are spread evenly around the trunk, each with an integer jitter
			// from -20 to 19 degrees. For 5 branches, nn = 2 gives 144 plus jitter. The next
			// Rotate tilts rings 0 to 3 by 45, 15, -15 and -45 degrees.
			branchObject.transform.eulerAngles = new Vector3(270,((nn*(360f/branchCt)))+ b,0);
			
			branchObject.transform.Rotate(new Vector3(0,(-n*30)+45,0));
			branchObject.transform.Rotate(new Vector3(90,0,0));

			float newScale = UnityEngine.Random.Range(0.6f,1f);

			branchObject.transform.localScale = Vector3.one*newScale;

			// TransformPoint includes the new scale, so the branch moves 2 × scale units along its
			// own left from the trunk top. At scale 0.8 that is 1.6 units.
			Vector3 fp = branchObject.transform.TransformPoint(Vector3.left*2f);
			branchObject.transform.position = fp;

			branch.definition.scale *= newScale;

			branchObject.transform.parent = i.gameObject.transform;

			}
		}

		addCoconut();


		// This runs after the branches are parented, so they are part of the group whose
		// collisions are ignored.
		List<GameObject> all = GameObjectTools.getAllGameObjects(i.gameObject);


		GameObjectTools.IgnoreCollisionBetweenGroup(all);


		i.transform.eulerAngles = new Vector3(0,0,UnityEngine.Random.Range(-20f,20f));



		i.addProperty(new ItemPropertyJoint());
		ItemPropertyJoint joint_property = i.getProperty("ItemPropertyJoint") as ItemPropertyJoint;
		JointConfiguration config = JointConfiguration.create(i);
		config.lockMotion();
		config.motor(1000000,200,10);
		config.construct();
		joint_property.addJoint(config);


		if (tile != string.Empty) {
			// The base is kinematic, ignores the mouse and has its collider off, so it is only
			// drawn. It is not parented to the tree.
			Item treeBase = Item.CreateItem("treebase-"+tile,0,0);
			treeBase._collisionEnabled = false;
			treeBase.forceKinematic = true;
			treeBase.setColor = false;
			treeBase.definition.ignoreMouse = true;
			GameObject treeBaseObject = treeBase.gameObject;
			treeBaseObject.transform.position = i.transform.position + Vector3.right*0.00001f;

			treeBaseObject.gameObject.rigidbody.isKinematic = true;
			treeBaseObject.gameObject.collider.enabled = false;
		}
		// The cache is reset last, once all children, branches and the joint are in place.
		CachedAccess.reset(i.gameObject);
		return;
	}

	public static void addCoconut () {
	}

}
