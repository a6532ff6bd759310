/*
 * A ground enemy that walks at 1.5 units/s and turns around when blocked or when its front sensor
 * calls changeDirection. It uses the same placeholder-to-prefab swap, crush-from-contact rule and
 * delayed removal as the other enemies. Horizontal speed is only enforced while BettleCheckGround
 * reports ground. nextCanChangeDirection is a cooldown shared by the blocked check in Update and
 * by external callers such as CheckFront, so rapid repeated reversals are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bettle : MonoBehaviour {
	private const float SPEED = 1.5f;

	public bool right;
	public BettleCheckGround bettleCheckGround;
	public CheckFront bettleCheckFront;
	
	protected List<GameObject> ignoreList;
	protected Animator animator;
	
	/// <summary>
	/// This is a time stamp before which changeDirection does nothing. init gives a 0.6 s grace
	/// period, and each reversal adds 0.75 s.
	/// </summary>
	protected float nextCanChangeDirection;
	
	protected virtual void Awake()
	{
        if (GetComponent<Rigidbody2D>() == null)
        {
            GameObject objPref = Resources.Load<GameObject>("Prefabs/Elements/Bettle");
            objPref = (GameObject)Instantiate(objPref);
            objPref.transform.parent = transform.parent;
            Vector3 position = this.transform.position;
            position.z = -1;
            objPref.transform.position = position;
            Destroy(gameObject);
        }
        else
        {
            init();
        }
	}
	
	protected void init()
	{
		Sounds.loadSound(Sounds.ESound.bettleCrush);
		animator = GetComponentInChildren<Animator>();
		rigidbody2D.velocity = new Vector2(right ? SPEED : -SPEED, 0);
		ignoreList = new List<GameObject>();
		nextCanChangeDirection = Time.time + 0.6f;
	}
	
	private void Update () {
		// While airborne the horizontal velocity is left to physics.
		if (!bettleCheckGround.isInGround) 
			return;
		Vector2 velocity = rigidbody2D.velocity;
		if (right)
		{
			// If the speed fell to 0.3 or less, something is blocking the beetle, so it reverses.
			// Otherwise the full speed is reapplied to undo friction. For example, moving right at
			// 0.2 triggers changeDirection. If that call is still on cooldown, the check repeats
			// next frame.
			if (velocity.x <= 0.3f)
				changeDirection();
			else
			{
				velocity.x = SPEED;
				rigidbody2D.velocity = velocity;
			}
		}
			else
		{
			if (velocity.x >= -0.3f)
				changeDirection();
			else
			{
				velocity.x = -SPEED;
				rigidbody2D.velocity = velocity;
			}
		}
	}

	public void changeDirection () {
		if (Time.time < nextCanChangeDirection)
			return;
		// The cooldown is set before flipping, so a second call in the same 0.75 s window (from
		// Update or CheckFront) cannot undo this reversal.
		nextCanChangeDirection = Time.time + 0.75f;
		Vector2 velocity = rigidbody2D.velocity;
		if (right)
		{
			right = false;
			// The animator's "right" bool is what turns the sprite, since the scale is not flipped
			// here.
			animator.SetBool ("right", false);
			velocity.x = -SPEED;
		}
		else
		{
			right = true;
			animator.SetBool ("right", true);
			velocity.x = SPEED;
		}
		rigidbody2D.velocity = velocity;
	}
	
    public void crush()
    {
		Sounds.playSound(Sounds.ESound.bettleCrush);
		animator.SetTrigger ("crush");
		dead();
	}
	
	private void dead()
	{
		Destroy(this);
		Destroy(rigidbody2D);
		// The sensor children are removed too, so they stop calling changeDirection or reading
		// ground while the corpse lingers.
		Destroy(bettleCheckGround.gameObject);
		Destroy(bettleCheckFront.gameObject);
		GameController.instance.StartCoroutine(Util.functionWithDelay (destroy, gameObject, 0.3f));
	}
	
	protected virtual void OnCollisionEnter2D (Collision2D coll)
	{
		if(coll.gameObject.rigidbody2D == null)
			return;
		if (coll.collider.isTrigger)
			return;
		// Kinematic bodies are ignored entirely: they neither crush the beetle nor get a die
		// message.
		if (coll.gameObject.rigidbody2D.isKinematic)
			return;
		if (ignoreList.Contains(coll.gameObject))
			return;
		Vector3 v = coll.transform.position;
		// The crush window is 0.6 units on each side of the beetle's x, a little wider than the
		// bee's 0.5.
		if (v.x > transform.position.x - 0.6f)
		{
			if (v.x < transform.position.x + 0.6f)
			{
				if (coll.relativeVelocity.y > 0)
				{
					if (rigidbody2D.gravityScale <= 1){
						crush();
						Util.jumpObject(coll.gameObject, 1f);
					}
					ignoreList.Add(coll.gameObject);
					return;
				}
			}
		}
		coll.gameObject.SendMessage ("die", SendMessageOptions.DontRequireReceiver);
	}

	void explode () {
		Destroy (animator.gameObject);
		Particles.bettle (transform.position);
		dead ();
	}

	private void destroy(GameObject obj)
	{
		Destroy(obj);
	}
}
