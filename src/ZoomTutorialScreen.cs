/*
 * Modal overlay placed one unit ahead of the camera along z. It pauses time while shown and
 * restores the previous time scale when a mouse or tap release destroys it.
 */
using UnityEngine;

public class ZoomTutorialScreen : MonoBehaviour {

	void Awake () {
		Vector3 pos = Camera.main.transform.position;
		pos.z++;
		transform.position = pos;
	}

	float lastTime;
	void Start () {
		// Remembers the previous time scale so an already slowed game is restored exactly.
		lastTime = Time.timeScale;
		Time.timeScale = 0;
	}

	void Update () {
		// Update still runs at time scale 0, so a release can still close the screen.
		if (Input.GetMouseButtonUp (0)) {
			Destroy(gameObject);
		}
	}

	void OnDestroy () {
		Time.timeScale = lastTime;
	}
}
