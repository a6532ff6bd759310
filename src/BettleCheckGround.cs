/*
 * A ground sensor: each trigger contact resets groundCount to 4 and Update counts it down, so
 * isInGround stays true for a few frames after contact ends and brief gaps are smoothed over.
 */
using UnityEngine;

public class BettleCheckGround : MonoBehaviour {

	public bool isInGround;
	private int groundCount;

	void Awake () {

	}

	void Update () {
		--groundCount;
		isInGround = groundCount > 0;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		OnTriggerStay2D(other);
	}
	
	void OnTriggerStay2D(Collider2D collider)
	{
		groundCount = 4;
	}
}
