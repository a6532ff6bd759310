/*
 * Scales the background sprite uniformly to span the camera's visible width, never below 1.67. It
 * refits again shortly after start, then removes this component so later screen changes no longer
 * rescale it.
 */
using UnityEngine;

public class BackgroundAdjustWidth : MonoBehaviour {

	float spriteWidth;
	void Start () {
		// Width is measured once in world units, including the starting scale, so every refit
		// compares against the original footprint.
		spriteWidth = GetComponent<SpriteRenderer> ().sprite.bounds.size.x * transform.lossyScale.x;
		updateSize ();

		// Refits at 0.1 s and 0.5 s pick up a screen or camera size that may only settle after the
		// first frame.
		StartCoroutine (Util.functionWithDelay (new SimpleFunction (updateSize), 0.1f));
		StartCoroutine (Util.functionWithDelay (new SimpleFunction (updateSize), 0.5f));
		StartCoroutine (Util.functionWithDelay (new SimpleFunction (destroy), 0.6f));
	}

	void updateSize () {

		// Orthographic size is half the view height: size 5 on 1280×720 gives 5·1280/720·2 ≈ 17.8
		// units wide.
		float cameraWidth = Camera.main.orthographicSize * Screen.width / Screen.height * 2f;

		float scale = cameraWidth / spriteWidth;
		if (scale < 1.67f) {
			scale = 1.67f;
		}
		transform.localScale = new Vector3 (scale, scale, scale);
	}

	void destroy () {
		// Removes only this component; the GameObject and its sprite stay.
		Destroy (this);
	}
}
