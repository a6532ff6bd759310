/*
 * The front sensor of a Bettle, which it finds two levels up the hierarchy. Each frame a countdown
 * runs down, and touching a "scene" collider keeps it at TIME. The beetle is told to turn once the
 * sensor has gone 0.25 s without touching scenery, as happens at a ledge. After each turn the
 * sensor's collider is switched off for TIME, and the countdown is set to TIME + 0.01. The extra
 * 0.01 gives the re-enabled collider a moment to report contact before the next turn.
 */
using UnityEngine;

public class CheckFront : MonoBehaviour {
	private const float TIME = 0.25f;
	
	private Bettle bettle;
	private float collision;
	private BoxCollider2D boxCollider;

	void Awake(){
		bettle = transform.parent.parent.GetComponent<Bettle>();
		boxCollider = GetComponent<BoxCollider2D>();
		// Starting at zero makes the first Update call changeDirection at once. The beetle's own
		// 0.6 s start cooldown makes that call do nothing.
		collision = 0;
	}

	void Update () {
		collision -= Time.deltaTime;
		if (collision > 0) 
			return;
		bettle.changeDirection ();
		collision = TIME + 0.01f;
		boxCollider.enabled = false;
		StartCoroutine (Util.functionWithDelay (activeCollider, TIME));
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		OnTriggerStay2D(other);
	}
	
	void OnTriggerStay2D(Collider2D collider)
	{
		if(collider.gameObject.layer == LayerMask.NameToLayer("scene") && collision<TIME)
			collision = TIME;
	}
	
	void activeCollider()
	{
		boxCollider.enabled = true;
	}
}
