/*
 * Builds and tunes Unity ConfigurableJoints through static helpers. JointConfiguration holds a
 * saved record of a joint between two items: their ids, recorded poses, lock flags and motor
 * settings. construct turns that record into a real joint. It first moves both items to their
 * recorded poses and adds the joint to the base item, then applies the locks, the connection and
 * the motor. Finally it hands each item back to GameObjectStore.applyTransform. In the editor,
 * connect also files each joint in jointsList under the object it connects to.
 */
using UnityEngine;
using System.Collections.Generic;

public class JointTools {

  /// <summary>
  /// Maps each connected GameObject to the joints attached to it. Only addToJointsList fills it,
  /// and only inside the editor. Nothing in this file removes entries.
  /// </summary>
  public static Dictionary<GameObject, List<ConfigurableJoint>> jointsList = new Dictionary<GameObject, List<ConfigurableJoint>>();

  public static ConfigurableJoint configurableJoint(GameObject obj) {
    // The component is added by its string name, so the result has to be cast. The forward axis
    // and zero anchor are only defaults: construct overwrites both right away.
    var joint = obj.AddComponent("ConfigurableJoint") as ConfigurableJoint;
    joint.axis = Vector3.forward;
    joint.anchor = Vector3.zero;
    return joint;
  }

  public static void limitMotion(ConfigurableJoint joint, float limit) {
    joint.xMotion = ConfigurableJointMotion.Limited;
    joint.yMotion = ConfigurableJointMotion.Limited;
    joint.zMotion = ConfigurableJointMotion.Limited;
    // linearLimit is a struct, so it is copied, changed and assigned back as a whole. Setting a
    // field on the property directly would not reach the joint.
    var linearLimit = joint.linearLimit;
    linearLimit.limit = limit;
    linearLimit.spring = 9.999999e+06f; // big numbers...
    linearLimit.damper = 200f;
    joint.linearLimit = linearLimit;
  }


  public static void lockMotion(ConfigurableJoint joint) {
    joint.xMotion = ConfigurableJointMotion.Locked;
    joint.yMotion = ConfigurableJointMotion.Locked;
    joint.zMotion = ConfigurableJointMotion.Locked;
  }

  public static void lockAngularMotion(ConfigurableJoint joint) {
    joint.angularXMotion = ConfigurableJointMotion.Locked;
    joint.angularYMotion = ConfigurableJointMotion.Locked;
    joint.angularZMotion = ConfigurableJointMotion.Locked;
  }

  public static void limitAngularMotion(ConfigurableJoint joint, float amount) {
    joint.angularXMotion = ConfigurableJointMotion.Limited;
    joint.angularYMotion = ConfigurableJointMotion.Limited;
    joint.angularZMotion = ConfigurableJointMotion.Limited;
    // One value gives a symmetric range. For amount 30, X twists between -30 and 30, and the Y and
    // Z limits are both 30.
    var low = new SoftJointLimit();
    var high = new SoftJointLimit();
    low.limit = -amount;
    high.limit = amount;
    joint.lowAngularXLimit = low;
    joint.highAngularXLimit = high;
    joint.angularYLimit = high;
    joint.angularZLimit = high;
  }

  public static void motorJoint(ConfigurableJoint joint, float amount, float springAmount = 200f, float damperAmount = 10f) {
    // Slerp mode is set so that slerpDrive is the drive that acts. The drive pulls toward the
    // target rotation with the given spring and damper, and its force is capped at amount.
    joint.rotationDriveMode = RotationDriveMode.Slerp;
    var drive = new JointDrive();
    drive.maximumForce = amount;
    drive.positionSpring = springAmount;
    drive.positionDamper = damperAmount;
    drive.mode = JointDriveMode.Position;
    joint.slerpDrive = drive;
  }

  public static void connect(ConfigurableJoint joint, GameObject other) {
    // The joint is recorded under the other object, and connectedBody comes from that object's
    // rigidbody.
    JointTools.addToJointsList(other, joint);
    joint.connectedBody = other.rigidbody;
  }

  public static void finalize(ConfigurableJoint joint) {

  }

  public static void breakForce(ConfigurableJoint joint, float force) {
    joint.breakForce = force;
  }

  private static void addToJointsList(GameObject obj, ConfigurableJoint joint) {
    // Outside the editor nothing is recorded, so jointsList stays empty in builds.
    if (!Application.isEditor) {
      return;
    }

    if (!jointsList.ContainsKey(obj)) {
      jointsList.Add(obj, new List<ConfigurableJoint>());
    }

    jointsList[obj].Add(joint);
  }



}


/// <summary>
/// Describes a joint in saved form. Ids, poses and settings are plain data, while the Item
/// references and the joint are rebuilt by deserialize and construct.
/// </summary>
public class JointConfiguration {
  public string baseItemId = string.Empty;
  public string connectedItemId = string.Empty;
  public bool lockedMotion = false;
  public bool lockedAngularMotion = false;
  public float motorAmount = 0f;
  public float motorSpring = 200;
  public float motorDampen = 10;

  public Vector3 baseItemPosition = Vector3.zero;
  public Vector3 baseItemScale = Vector3.zero;
  public Quaternion baseItemRotation = Quaternion.identity;


  public Vector3 connectedItemPosition = Vector3.zero;
  public Vector3 connectedItemScale = Vector3.zero;
  public Quaternion connectedItemRotation = Quaternion.identity;

  public Vector3 anchor = Vector3.zero;
  /// <summary>
  /// This defaults to up, unlike configurableJoint's forward, and construct copies it onto the
  /// joint, so up is what a new joint gets unless this field is changed.
  /// </summary>
  public Vector3 axis = Vector3.up;


  // do not serialize ----
  public Item baseItem;
  public Item connectedItem;

  // do not serialize ----
  public ConfigurableJoint joint; // temp field, do not serialize

  /// <summary>
  /// Names the three fields that hold live objects rather than saved data, matching the
  /// do-not-serialize markers.
  /// </summary>
  public string[] exceptFields() {
    return new string[]{ "baseItem", "connectedItem", "joint"};
  }

  /// <summary>
  /// Records the base item's id and its world position, rotation and local scale at this moment.
  /// connect records the same for the second item.
  /// </summary>
  public static JointConfiguration create(Item obj) {
    var jc = new JointConfiguration();
    jc.baseItem = obj;
    jc.baseItemId = obj.definition.id;
    jc.baseItemRotation = obj.transform.rotation;
    jc.baseItemScale = obj.transform.localScale;
    jc.baseItemPosition = obj.transform.position;
    return jc;
  }

  public void lockMotion() {
    lockedMotion = true;
  }

  public void lockAngularMotion() {
    // The combination is only logged; construct still applies both the lock and the motor.
    if (motorAmount > 0) {
      Debug.Log ("LOCKED AND MOTOR");
    }

    lockedAngularMotion = true;
  }


  public void connect(Item other) {
    connectedItem = other;
    connectedItemId = other.definition.id;
    connectedItemPosition = other.transform.position;
    connectedItemRotation = other.transform.rotation;
    connectedItemScale = other.transform.localScale;
  }

  public void motor(float amount, float spring = 200f, float dampen = 10f) {
    if (lockedAngularMotion) {
      Debug.Log ("LOCKED AND MOTOR");
    }
    motorAmount = amount;
    motorSpring = spring;
    motorDampen = dampen;
  }

  public void deserialize() {
    // The saved ids are resolved to live items before construct runs, because construct works only
    // through baseItem and connectedItem.
    baseItem = Item.getItemById(baseItemId);
    connectedItem = Item.getItemById(connectedItemId);
    this.construct();
  }

  public void construct() {
    // Each item is handed to GameObjectStore and then set to its recorded pose. The joint is
    // therefore built and connected with the items in the relative placement they had when this
    // record was made.
    if (baseItem != null) {
      GameObjectStore.storeTransform(baseItem.gameObject);
      baseItem.transform.position = baseItemPosition;
      baseItem.transform.rotation = baseItemRotation;
      baseItem.transform.localScale = baseItemScale;
    }

    if (connectedItem != null) {
      GameObjectStore.storeTransform(connectedItem.gameObject);
      connectedItem.transform.localScale = connectedItemScale;
      connectedItem.transform.position = connectedItemPosition;
      connectedItem.transform.rotation = connectedItemRotation;

    }

    // The joint always goes on the base item. The anchor and axis from this record replace
    // configurableJoint's defaults.
    joint = JointTools.configurableJoint(baseItem.gameObject);
    joint.anchor = anchor;
    joint.axis = axis;

    if (lockedMotion) {
      JointTools.lockMotion(joint);
    }

    if (lockedAngularMotion) {
      JointTools.lockAngularMotion(joint);
    }

    if (connectedItem != null) {
      JointTools.connect(joint, connectedItem.gameObject);
    }

    // A motor is applied only for a positive amount, so the default of 0 leaves the joint without
    // a drive.
    if (motorAmount > 0f) {
      JointTools.motorJoint(joint, motorAmount, motorSpring, motorDampen);
    }

    // applyTransform is called for each item only after the joint is fully configured and
    // connected.
    if (baseItem != null) {
      GameObjectStore.applyTransform(baseItem.gameObject);
    }

    if (connectedItem != null) {
      GameObjectStore.applyTransform(connectedItem.gameObject);
    }
  }

}
