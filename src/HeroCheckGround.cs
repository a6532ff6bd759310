/*
 * Ground sensor. Any trigger contact resets groundCount to 4, and Update counts it down.
 * isInGround therefore stays true for a few frames after contact ends, and also whenever the
 * hero's vertical speed is exactly zero.
 */
using UnityEngine;

public class HeroCheckGround : MonoBehaviour {

	public static HeroCheckGround instance;
	
	public bool isInGround;
	int groundCount;

	void Awake () {
		instance = this;
	}

	void Update () {
		groundCount--;
		// After the last contact, frames read 3, 2 and 1 as grounded and 0 as airborne, unless
		// velocity.y is 0.
		isInGround = groundCount > 0 || Hero.instance.rigidbody2D.velocity.y == 0;
	}

	void OnTriggerEnter2D (Collider2D other) {
		OnTriggerStay2D (other);
	}

	void OnTriggerStay2D (Collider2D collider) {
		// Every trigger collider counts as ground; there is no layer or tag filter.
		groundCount = 4;
	}

	void OnDestroy () {
		instance = null;
	}
}
