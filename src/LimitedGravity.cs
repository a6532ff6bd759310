/*
 * Caps falling speed at 10 units per second. Each frame the fall is capped, it kills the hero if
 * this object is below y = -2.
 */
using UnityEngine;

public class LimitedGravity : MonoBehaviour {

  private const float MAX_VELOCITY = 10;
   
  private void Update() {
    if (rigidbody2D.velocity.y < - MAX_VELOCITY) {
      Vector2 v = rigidbody2D.velocity;
      v.y = - MAX_VELOCITY;
      rigidbody2D.velocity = v;
      checkDead();
    }
  }

  private void checkDead() {
    if (this.transform.position.y < -2) {
      Hero.instance.die();
    }
  }
}
