/*
 * Reads W, S, A and D from the Horizontal and Vertical axes instead of the keys themselves, using
 * a 0.5 threshold. The results are cached by update, which must run each frame. Any other key
 * counts as pressed if one of its alternates or the key itself is. The alternates table is built
 * lazily by init, which both query methods call first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MappedInput {

  public static Dictionary<KeyCode, List<KeyCode>> alternates;

  public static bool leftHit;
  public static bool rightHit;
  public static bool upHit;
  public static bool downHit;
  public static bool leftDown;
  public static bool rightDown;
  public static bool upDown;
  public static bool downDown;

  public static void init() {
    // The null check makes init run once, since it is called on every GetKey and GetKeyDown.
    if (alternates != null) {
      return;
    }
    alternates = new Dictionary<KeyCode, List<KeyCode>>();

    addAlternate(KeyCode.W, KeyCode.UpArrow);
    addAlternate(KeyCode.S, KeyCode.DownArrow);
    addAlternate(KeyCode.A, KeyCode.LeftArrow);
    addAlternate(KeyCode.D, KeyCode.RightArrow);
  }

  /// <summary>
  /// This needs init to have run first, because it indexes into alternates.
  /// </summary>
  public static void addAlternate(KeyCode fr, KeyCode to) {
    if (!alternates.ContainsKey(fr)) {
      alternates.Add(fr, new List<KeyCode>());
    }
    alternates[fr].Add(to);
  }

  public static bool GetKey(KeyCode kc) {
    init();

    if (kc == KeyCode.W) {
      // W, S, A and D return here from the cached axis flags, so for these keys neither alternates
      // nor the raw key is checked.
      return upDown;
    }

    if (kc == KeyCode.S) {
      return downDown;
    }
    if (kc == KeyCode.A) {
      return leftDown;
    }

    if (kc == KeyCode.D) {
      return rightDown;
    }

    if (alternates.ContainsKey(kc)) {
      foreach(var alt in alternates[kc]) {
        if (Input.GetKey(alt))
          return true;
      }
    }
    return Input.GetKey(kc);
  }

  public static void update() {
    // The Hit flags compare this frame's axis value with last frame's Down flags, so they must be
    // computed before the Down flags are overwritten. For example, Horizontal at -0.7 with
    // leftDown false sets leftHit for one frame; on the next frame leftDown is already true.
    leftHit = !leftDown && Input.GetAxis("Horizontal") < -0.5f;
    rightHit = !rightDown && Input.GetAxis("Horizontal") > 0.5f;

    upHit = !upDown && Input.GetAxis("Vertical") > 0.5f;
    downHit = !downDown && Input.GetAxis("Vertical") < -0.5f;

    leftDown = Input.GetAxis("Horizontal") < -0.5f;
    rightDown = Input.GetAxis("Horizontal") > 0.5f;
    upDown = Input.GetAxis("Vertical") > 0.5f;
    downDown = Input.GetAxis("Vertical") < -0.5f;
  }

  public static bool GetKeyDown(KeyCode kc) {
    init();

    if (kc == KeyCode.W) {
      return upHit;
    }

    if (kc == KeyCode.S) {
      return downHit;
    }
    if (kc == KeyCode.A) {
      return leftHit;
    }
    if (kc == KeyCode.D) {
      return rightHit;
    }

    if (alternates.ContainsKey(kc)) {
      foreach(var alt in alternates[kc]) {
        if (Input.GetKeyDown(alt))
          return true;
      }
    }
    return Input.GetKeyDown(kc);
  }

}
