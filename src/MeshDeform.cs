/*
 * Declares a static slice method that takes a GameObject and two points and has an empty body.
 */
using UnityEngine;

public class MeshDeform {

  public static void slice(GameObject go, float x0, float y0, float x1, float y1) {

  }
}
