/*
 * Tracks mouse buttons 0 to 7 with the same per-frame counters KeyboardTools uses. From those
 * counters it detects quick clicks and held drags. It also converts the cursor into 16-wide UI
 * units and tests how close the cursor is to an object in viewport space. update must run each
 * frame before the button queries.
 */
using UnityEngine;

public class MouseTools {
  /* cursor buttons */

  public static int buttonCount = 8; // not sure if this is safe, but i haven't seen a mouse w/ more buttons than this. Most mice have 3. therefore, there's a lot of ram being wasted, but not exactly
  /// <summary>
  /// These are parallel arrays indexed by button number, so any index outside 0 to 7 throws in the
  /// queries.
  /// </summary>
  public static int[] stateTicks = new int[buttonCount];
  public static bool[] down = new bool[buttonCount];
  public static int[] lastClicked = new int[buttonCount];
  public static int[] lastReleased = new int[buttonCount];
  public static int clickLength = 10;
  public static void update() {


    for (var i=0; i < buttonCount; i++) {
      var state = Input.GetMouseButton(i);
      lastClicked[i]++;
      lastReleased[i]++;
      if (state != down[i]) {
        stateTicks[i] = 0;
        if (state) {
          lastClicked[i] = 0;
        } else {
          lastReleased[i] = 0;
        }
      } else {
        stateTicks[i]++;
      }
      down[i] = state;
    }
  }

  public static bool mouseClicking(int i) {


    // This is true on the release frame only, and only if the press came fewer than clickLength
    // (10) updates earlier.
    if (!down[i] && lastClicked[i] < clickLength && lastReleased[i] == 0) {
      return true;
    }

    return false;
  }

  public static Vector3 UIMousePosition() {
    var camera = CachedAccess.mainCamera;

    var mpos = camera.ScreenToViewportPoint(Input.mousePosition);
    // The 0 to 1 viewport is scaled to a width of 16 and a height of 9 or 10. A centred cursor
    // gives (8, 4.5) at 16:9 and (8, 5) otherwise.
    mpos.x *= 16;


    if (GameConfig.sixteenByNine()) {
      mpos.y *=  9;
    } else {
      mpos.y *= 10;
    }

    return mpos;
  }

  public static bool mouseDownForDragging (int i) {
    return down[i] && (stateTicks[i] >= clickLength) ? true : false;
  }

  public static bool mouseCloseTo(GameObject gobj, float dist) {
    var camera = CachedAccess.mainCamera;
    var guicamera = CachedAccess.guiCamera;



    Vector3 mpos = camera.ScreenToViewportPoint(Input.mousePosition);
    // The cursor is always measured with the main camera, while objects on the two UI layers are
    // projected through the GUI camera. Zeroing z makes this a flat distance, so dist is a
    // fraction of the screen.
    Vector3 opos = camera.WorldToViewportPoint(gobj.transform.position);


    if (gobj.layer == GameConfig.layerUI || gobj.layer == GameConfig.layerSpecialUI) {
     opos = guicamera.WorldToViewportPoint(gobj.transform.position);
    }

    opos.z = 0;
    mpos.z = 0;
    return Vector3.Distance(opos, mpos) < dist;
  }
}
