/*
 * A flying enemy that bobs up and down and faces the hero at each turn of its bob. Awake either
 * swaps a placeholder that has no Rigidbody2D for a copy of the Bee prefab, or sets up its state.
 * Update ramps the vertical velocity between +0.7 and -0.7. At each turning point it calls
 * checkDirection to flip the sprite toward Hero.instance. A qualifying contact within half a unit
 * horizontally crushes the bee, and other contacts send "die" to the other object. crush and
 * explode both end in dead, which disables the bee at once and removes the GameObject 0.3 s later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bee : MonoBehaviour {
	private const float MAX_VELOCITY = 0.7f;
	private const float CHANGE_VEL_SPEED = 1f;

	private bool incrementing;
	private Animator animator;
	private List<GameObject> ignoreList;
	private float velocityY;
	private bool right;

	void Awake () {
        // A placeholder without physics is replaced by a prefab instance under the same parent, at
        // the same x and y with z forced to -1. The placeholder is then destroyed, so the else
        // branch only runs on the real prefab.
        if (GetComponent<Rigidbody2D>() == null)
        {
            GameObject objPref = Resources.Load<GameObject>("Prefabs/Elements/Bee");
            objPref = (GameObject)Instantiate(objPref);
            objPref.transform.parent = transform.parent;
            Vector3 position = this.transform.position;
            position.z = -1;
            objPref.transform.position = position;
            Destroy(gameObject);
        }
        else
        {
            animator = GetComponentInChildren<Animator>();
            Sounds.loadSound(Sounds.ESound.bettleCrush);
            ignoreList = new List<GameObject>();
            incrementing = true;
            // Starting at 0.56 while rising, the bee reaches 0.7 after about 0.14 s. It then takes
            // 1.4 s to fall to -0.7, so one full bob takes 2.8 s.
            velocityY = 0.56f;
            rigidbody2D.velocity = new Vector2(0, velocityY);
            right = true;
        }
	}

	void Start () {
		checkDirection ();
	}

	void Update () {
		Vector2 velocity = rigidbody2D.velocity;
		if (incrementing) {
			// The change is per second, so it does not depend on frame rate. At 60 fps each frame
			// moves velocityY by about 0.0167.
			velocityY += Time.deltaTime * CHANGE_VEL_SPEED;
			if (velocityY > MAX_VELOCITY) {
				incrementing = false;
				velocityY = MAX_VELOCITY;
				checkDirection ();
			}
		} else {
			velocityY -= Time.deltaTime * CHANGE_VEL_SPEED;
			if (velocityY < -MAX_VELOCITY) {
				incrementing = true;
				velocityY = -MAX_VELOCITY;
				checkDirection ();
			}
		}
		velocity.y = velocityY;
		rigidbody2D.velocity = velocity;
	}

	private void checkDirection () {
		// right is true when the hero has a greater x. Since Awake sets right to true, the call in
		// Start only flips the sprite if the hero starts on the left.
		bool newRight = transform.position.x < Hero.instance.transform.position.x;
		if (newRight == right)
			return;
		right = newRight;
		Vector3 scale = transform.localScale;
		// Only the sign of scale.x changes, so the sprite keeps its size and is mirrored to face
		// the hero.
		scale.x = Mathf.Abs (scale.x) * (right ? +1 : -1);
		transform.localScale = scale;
	}

	public void crush () {
		Sounds.playSound (Sounds.ESound.bettleCrush);
		animator.SetTrigger ("crush");
		dead ();
	}

	private void dead () {
		// Removing this component stops Update and collision handling, and removing the rigidbody
		// stops the motion. The GameObject stays 0.3 s so the crush animation can play. The delay
		// runs on GameController because coroutines of a destroyed MonoBehaviour stop.
		Destroy (this);
		Destroy (rigidbody2D);
		GameController.instance.StartCoroutine (Util.functionWithDelay (destroy, gameObject, 0.3f));
	}

	private void destroy (GameObject obj) {
		Destroy (obj);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.rigidbody2D == null)
			return;
		if (coll.collider.isTrigger)
			return;
		// An object that already bounced off the bee is listed here, so later contacts with it
		// neither crush the bee again nor kill it.
		if (ignoreList.Contains (coll.gameObject))
			return;
		Vector3 v = coll.transform.position;
		if (v.x > transform.position.x - 0.5f) {
			if (v.x < transform.position.x + 0.5f) {
				if (coll.relativeVelocity.y > 0) {
					// The bee is only crushed while its gravityScale is at most 1. Otherwise the
					// other object is still spared and ignored from then on, but the bee survives.
					if (rigidbody2D.gravityScale <= 1) {
						crush ();
						Util.jumpObject (coll.gameObject, 1f);
					}
					ignoreList.Add (coll.gameObject);
					return;
				}
			}
		}
		// Any other qualifying contact, such as a side hit, asks the other object to die. Objects
		// without a die method are unaffected.
		coll.gameObject.SendMessage ("die", SendMessageOptions.DontRequireReceiver);
	}

	void explode () {
		// Unlike crush, this removes the animated child outright and spawns particles instead of
		// playing an animation.
		Destroy (animator.gameObject);
		Particles.bee (transform.position);
		dead ();
	}
}
