/*
 * Keeps a decaying screen shake. shake raises the magnitude, and each update multiplies it by 0.8
 * and may draw a random x/y offset within it, which getShake returns.
 */
using UnityEngine;

public class ScreenShake {
  public float currentMagnitude = 0;
  public Vector3 currentShake = new Vector3(0,0,0);
  public int nextShake = 10;

  /// <summary>
  /// Raises the shake to amount; update lets it die away.
  /// </summary>
  public void shake(float amount) {
    currentMagnitude = Mathf.Max(currentMagnitude, amount);
  }

  public void update() {
    currentMagnitude *= 0.8f;
    // The offset stays zero for the first 10 updates; after that nextShake stays at 0 and a new
    // offset is drawn on every update.
    nextShake -= 1;
    if (nextShake < 0) {
      nextShake = 0;
      currentShake = new Vector3(Random.Range(-currentMagnitude, currentMagnitude), Random.Range(-currentMagnitude, currentMagnitude), 0);
    }
  }

  public Vector3 getShake() {
    return currentShake;
  }

}
