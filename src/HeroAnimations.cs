/*
 * Picks the hero's animation each frame from its Rigidbody2D velocity and writes it as the
 * "animation" integer on a child Animator. The remembered facing direction selects the Right or
 * Left variant of each state.
 */
using UnityEngine;

public class HeroAnimations : MonoBehaviour {

	/// <summary>
	/// The Animator receives these enum values as integers, so reordering them changes which clip
	/// plays.
	/// </summary>
	public enum EPlayerAnimations{
		idleRight, idleLeft, runRight, runLeft, deadRight, deadLeft, doorRight, doorLeft, fallRight, fallLeft
	}

	Animator _animator;
	bool right;
	Hero _player;
	void Start () {
		_animator = GetComponentInChildren<Animator>();
		_player = GetComponent<Hero>();
	}
	
	void Update () {
		// Falling faster than 0.5 units/s takes priority over running or idling.
		if (_player.rigidbody2D.velocity.y < -0.5f) {
			// Facing changes only on nonzero horizontal speed, so a straight drop keeps the last
			// direction.
			if (rigidbody2D.velocity.x != 0) {
				right = rigidbody2D.velocity.x > 0;
			}
			fall ();
			return;
		}
		// This is a 1 unit/s dead zone: velocity.x of 0.8 shows idle, still facing the previous
		// way.
		if (Mathf.Abs (rigidbody2D.velocity.x) > 1) {
			right = rigidbody2D.velocity.x > 0;
			run();
		} else {
			idle();
		}
	}

	/// <summary>
	/// finish and die are set from outside. While Update runs, its next frame replaces them, which
	/// is why Hero disables this component after die.
	/// </summary>
	public void finish () {
		_animator.SetInteger ("animation", right ? (int)EPlayerAnimations.doorRight : (int)EPlayerAnimations.doorLeft);
	}

	public void run () {
		_animator.SetInteger ("animation", right ? (int)EPlayerAnimations.runRight : (int)EPlayerAnimations.runLeft);
	}
	
	public void idle () {
		_animator.SetInteger ("animation", right ? (int)EPlayerAnimations.idleRight : (int)EPlayerAnimations.idleLeft);
	}
	
	public void die () {
		_animator.SetInteger ("animation", right ? (int)EPlayerAnimations.deadRight : (int)EPlayerAnimations.deadLeft);
	}

	public void fall () {
		_animator.SetInteger ("animation", right ? (int)EPlayerAnimations.fallRight : (int)EPlayerAnimations.fallLeft);
	}
}
