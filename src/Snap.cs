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

  // How near an offered location the drag must put the object to snap there: the reach within
  // which ItemPropertyAttachable offers its points.
  public const float reach = 0.5f;

  /// <summary>
  /// With snapping on, puts the dragged object on the nearest location offered this frame, while
  /// the drag puts it within reach of it. The locations are then forgotten; they are offered again
  /// while they stay within reach.
  /// </summary>
  public void updateSnap() {
    SnapLocation nearest = null;
    foreach (var location in locations) {
      if (nearest == null || Vector3.Distance(location.position, obj.transform.position) < Vector3.Distance(nearest.position, obj.transform.position)) {
        nearest = location;
      }
    }
    if (nearest != null && ConstructionScreen.snapEnabled && Vector3.Distance(nearest.position, obj.transform.position) < reach) {
      obj.transform.position = nearest.position;
      obj.transform.rotation = nearest.rotation;
    }
    locations.Clear();
  }
}

public class SnapLocation {
  public Vector3 position;
  public Quaternion rotation;
}
