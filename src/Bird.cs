/*
 * A flying enemy that oscillates vertically and turns to face the hero whenever its vertical
 * motion reverses. When the object has no Rigidbody2D, Awake replaces it with an instance of the
 * Bird prefab. Otherwise Awake sets up the animator, the ignore list and the starting upward
 * speed. Update moves velocityY linearly between +0.7 and -0.7 and calls checkDirection at each
 * extreme. Contacts from objects with a rigidbody either crush the bird, bounce the other object
 * and add it to the ignore list, or send that object "die". crush and explode both end in dead,
 * and explode uses the bee particle effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour {
    private const float MAX_VELOCITY = 0.7f;
    private const float CHANGE_VEL_SPEED = 1f;

    private bool incrementing;
    private Animator animator;
    private List<GameObject> ignoreList;
    private float velocityY;
    private bool right;

    void Awake () {
        if (GetComponent<Rigidbody2D>() == null)
        {
            GameObject objPref = Resources.Load<GameObject>("Prefabs/Elements/Bird");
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
            // Starting at 0.56 and rising, velocityY reaches the 0.7 cap in about 0.14 s. After
            // that it sweeps the full 1.4 range in 1.4 s per direction.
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
            velocityY += Time.deltaTime * CHANGE_VEL_SPEED;
            // velocityY is clamped back to the limit when it overshoots, so each frame's step
            // cannot push the speed past ±0.7.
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
        // Facing is only re-evaluated at the turning points and in Start, not every frame.
        bool newRight = transform.position.x < Hero.instance.transform.position.x;
        if (newRight == right)
            return;
        right = newRight;
        Vector3 scale = transform.localScale;
        // Taking the absolute value first keeps the magnitude fixed, so repeated flips never
        // shrink or grow the sprite.
        scale.x = Mathf.Abs (scale.x) * (right ? +1 : -1);
        transform.localScale = scale;
    }

    public void crush () {
        Sounds.playSound (Sounds.ESound.bettleCrush);
        animator.SetTrigger ("crush");
        dead ();
    }

    private void dead () {
        // The component and the rigidbody are removed immediately, which stops motion and further
        // collisions. The GameObject is destroyed 0.3 s later by a coroutine hosted on
        // GameController, which outlives this component.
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
        // Each object is only ever handled once after it bounced off the bird.
        if (ignoreList.Contains (coll.gameObject))
            return;
        Vector3 v = coll.transform.position;
        // The other object must be within 0.5 units horizontally and have a positive relative
        // vertical velocity to count as landing on the bird.
        if (v.x > transform.position.x - 0.5f) {
            if (v.x < transform.position.x + 0.5f) {
                if (coll.relativeVelocity.y > 0) {
                    // With a gravityScale above 1 the bird is not crushed, but the lander is still
                    // ignored from then on and is not killed.
                    if (rigidbody2D.gravityScale <= 1) {
                        crush ();
                        Util.jumpObject (coll.gameObject, 1f);
                    }
                    ignoreList.Add (coll.gameObject);
                    return;
                }
            }
        }
        // Any other contact, such as one from the side or from below, asks the other object to
        // die, if it has such a method.
        coll.gameObject.SendMessage ("die", SendMessageOptions.DontRequireReceiver);
    }

    void explode () {
        Destroy (animator.gameObject);
        // The bird reuses the bee particle effect.
        Particles.bee (transform.position);
        dead ();
    }
}
