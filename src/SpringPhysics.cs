/*
 * Damped spring toward the origin: each update adds -pos*force to the velocity dpos, scales it by
 * 0.9 and moves pos by it.
 */
using UnityEngine;

public class SpringPhysics {
  public Vector3 pos = Vector3.zero;
  public Vector3 dpos = Vector3.zero;
  public float force = 0.01f;
  public float dampening = 0.9f;

  public void addForce (Vector3 f) {
    dpos += f;
  }

  public void update() {
    this.dpos += -pos*force;
    this.dpos *= dampening;
    this.pos += this.dpos;
  }
}
