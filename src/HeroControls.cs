/*
 * Drives the hero's Rigidbody2D horizontally and vertically. On the ground, horizontal speed is
 * set instantly; in the air it eases toward the target. TouchPad writes movement, and Update
 * applies it every frame.
 */
using UnityEngine;

public class HeroControls : MonoBehaviour {

	const float MOVE_SPEED = 3.2f;
	public const float JUMP_SPEED = 12.5f;

	const float JUMP_REDUCE_SPEED = 5;

	public float movement;

	void Start () {
	}

	void Update () {
		// TouchPad clamps movement to the range -1 to 1, which scales MOVE_SPEED.
		move (movement);
	}

	/// <summary>
	/// forceJump ignores the ground sensor. The overload scales JUMP_SPEED, so a force of 0.5 gives
	/// 6.25.
	/// </summary>
	public void forceJump () {
		Vector2 velocity = rigidbody2D.velocity;
		velocity.y = JUMP_SPEED;
		rigidbody2D.velocity = velocity;
	}
	
	public void forceJump (float force) {
		Vector2 velocity = rigidbody2D.velocity;
		velocity.y = JUMP_SPEED*force;
		rigidbody2D.velocity = velocity;
	}
	
	/// <summary>
	/// Jumps only while the ground sensor reports contact, and replaces the vertical speed rather
	/// than adding to it.
	/// </summary>
	public void jump () {
		if (!HeroCheckGround.instance.isInGround) {
			return;
		}
		Vector2 velocity = rigidbody2D.velocity;
		velocity.y = JUMP_SPEED;
		rigidbody2D.velocity = velocity;
		Sounds.playSound (Sounds.ESound.jump, 0.6f);
	}

	public void jumpRelease () {
	}

	public void move(float direction) {
		if (HeroCheckGround.instance.isInGround) {
			Vector2 velocity = rigidbody2D.velocity;
			velocity.x = MOVE_SPEED * direction;
			rigidbody2D.velocity = velocity;
		}  else {
			Vector2 velocity = rigidbody2D.velocity;
			// Air control moves speed toward the target at 6.4 units/s², twice MOVE_SPEED, and
			// clamps it so it never overshoots. From 0 to 3.2 therefore takes 0.5 s.
			float destination = direction * MOVE_SPEED;

			if (destination > velocity.x) {
				velocity.x += MOVE_SPEED * Time.deltaTime * 2;
				if (velocity.x > destination) {
					velocity.x = destination;
				}
			} else {
				velocity.x -= MOVE_SPEED * Time.deltaTime * 2;
				if (velocity.x < destination) {
					velocity.x = destination;
				}
			}
			
			rigidbody2D.velocity = velocity;
		}		
	}

	/// <summary>
	/// Zeroes horizontal speed only; the vertical speed is kept.
	/// </summary>
	public void stop () {
		Vector2 velocity = rigidbody2D.velocity;
		velocity.x = 0;
		rigidbody2D.velocity = velocity;
	}
}
