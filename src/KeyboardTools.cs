/*
 * Tracks W, S, A and D with per-key frame counters. update must run once per frame before any
 * query. buttonHitting reports a short tap on the frame the key is released, while buttonDown
 * reports a hold that has lasted downLength frames. Developer keys work in the editor, or anywhere
 * once F9 has been held.
 */
using UnityEngine;

public class KeyboardTools {

  public static KeyCode[] codes = new KeyCode[]{ KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D };
  public static int[] stateTicks = new int[codes.Length];
  public static bool[] down = new bool[codes.Length];
  public static int[] lastHit = new int[codes.Length];
  public static int[] lastReleased = new int[codes.Length];
  public static int downLength = 20;

  public static bool developerKeysEnabled = false;

  public static void update() {


    for (var i=0; i < codes.Length; i++) {
      var state = Input.GetKey(codes[i]);
      // Both counters grow every frame and are reset to 0 on the frame the key changes. They
      // therefore count frames since the last press and since the last release.
      lastHit[i]++;
      lastReleased[i]++;
      if (state != down[i]) {
        stateTicks[i] = 0;
        if (state) {
          lastHit[i] = 0;
        } else {
          lastReleased[i] = 0;
        }
      } else {
        stateTicks[i]++;
      }
      down[i] = state;
    }
  }

  public static bool buttonHitting (KeyCode kc) {
    var code = getButtonForKeycode(kc);
    if (code == -1) {
      return false;
    }

    // A press at frame 100 with a release at frame 110 gives lastHit 10, which is under 20, so
    // this is true on frame 110 only. Holding until frame 125 gives 25, so it is false.
    if (!down[code] && lastHit[code] < downLength && lastReleased[code] == 0) {
      return true;
    }

    return false;
  }

  public static bool buttonDown(KeyCode kc) {
    var code = getButtonForKeycode(kc);
    if (code == -1) {
      return false;
    }

    // stateTicks is 0 on the press frame, so this turns true 20 updates after the press. A tap
    // short enough for buttonHitting never reaches it.
    return down[code] && (stateTicks[code] >= downLength) ? true : false;
  }

  public static int getButtonForKeycode(KeyCode kc) {
    for (var i =0; i < codes.Length; i++) {
      if (codes[i] == kc)
        return i;
    }
    Debug.Log("INCORRECT KEYCODE " + kc);
    return -1;

  }


  public static bool GetDeveloperKey(KeyCode kc) {
    if (Input.GetKey(KeyCode.F9)) {
      // Nothing here sets the flag back, so one F9 press enables developer keys for the rest of
      // the session.
      developerKeysEnabled = true;
    }

    return (Application.isEditor || developerKeysEnabled) && Input.GetKey(kc);

  }

  public static bool GetDeveloperKeyDown(KeyCode kc) {
    if (Input.GetKey(KeyCode.F9)) {
      developerKeysEnabled = true;
    }

    return (Application.isEditor || developerKeysEnabled) && Input.GetKeyDown(kc);
  }
}
