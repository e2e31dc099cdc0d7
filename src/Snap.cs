using UnityEngine;
using System.Collections.Generic;

public class SnapHelper {
  public GameObject obj;
  public List<SnapLocation> locations = new List<SnapLocation>();

  public void addLocation(Vector3 position, Quaternion rotation) {
    var sl = new SnapLocation();
    sl.position = position;
    sl.rotation = rotation;
    locations.Add(sl);
  }

  /// <summary>
  /// Empty; snapping is never applied.
  /// </summary>
  public void updateSnap() {
  }
}

public class SnapLocation {
  public Vector3 position;
  public Quaternion rotation;
}
