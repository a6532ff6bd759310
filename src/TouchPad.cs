/*
 * On-screen horizontal movement pad. Each frame it clears HeroControls.movement, then lets a touch
 * inside a box around the pad set movement from its horizontal offset and slide the knob. The
 * touch must begin this frame or continue from last frame, and the knob recentres when touching
 * stops.
 */
using UnityEngine;

public class TouchPad : MonoBehaviour {
	
	public int centerX;
	public int centerY;
	public int width;
	public bool touching {
		get;
		set;
	}
	
	public Transform controlObj;

	HeroControls heroControls;
	
	bool touchLastFrame;
	public bool movingTouch;
	
	void Start () {
		init ();
		updateSize ();
	}
	
	void Update () {
		
		touching = false;
		// Cleared first so that letting go of the pad stops the hero's input in the same frame.
		heroControls.movement = 0;
		foreach (Touch touch in Input.touches) {
			click (touch.position, touch.phase == TouchPhase.Began);
		}
		
		// movingTouch stays set until every finger lifts, even after leaving the pad, which keeps
		// RotationControls from pinching.
		if (movingTouch && Input.touchCount == 0) {
			movingTouch = false;
		}
		
		if (touchLastFrame && !touching) {
			controlObj.transform.localPosition = new Vector3 (0, 0, -0.1f);
		}
		
		touchLastFrame = touching;

	}
	
	void click (Vector3 pos, bool touchBegan) {
		// Only a new touch can start control; once the pad is active, any touch in range continues
		// it.
		if (!touchLastFrame && !touchBegan) {
			return;
		}
		
		// Offsets are measured in units of half the width: with width 100, a touch 40 px left
		// gives ex −0.8.
		float ex = ((pos.x - centerX) / width) * 2f;
		float ey = ((pos.y - centerY) / width) * 2f;
		// The accepted box is ±2.6 wide and ±1.25 high in these units, larger than the knob's
		// range.
		if (Mathf.Abs(ex) > 2.6f || Mathf.Abs(ey) > 1.25f) {
			return;
		}
		movingTouch = true;
		
		ex = Mathf.Clamp (ex, -1f, 1f);
		ey = Mathf.Clamp (ey, -1f, 1f);
		
		Vector2 pos2 = new Vector2 (ex, ey);
		// Clamped to the unit square, then to the unit circle. The knob moves only horizontally,
		// up to 1.5 units.
		if (pos2.magnitude > 1) {
			pos2 = pos2.normalized;
		}

		controlObj.transform.localPosition = new Vector3 (pos2.x * 1.5f, 0, -0.1f);
		
		// Doubling saturates early: ex 0.25 gives movement 0.5, and 0.5 or more gives full speed.
		ex = Mathf.Clamp (ex*2f, -1f, 1f);
		
		// With several touches in range, the last one processed sets movement.
		heroControls.movement = ex;
		touching = true;
	}
	
	public void init () {
		heroControls = Hero.instance.GetComponent<HeroControls> ();
	}
	
	public void updateSize () {
		float size = Camera.main.orthographicSize;
		float width = Camera.main.orthographicSize * Screen.width / Screen.height;
		transform.localScale = size/5.8f * Vector3.one;
		// Placed at the bottom left, 0.72 of the half-width and half-height from the centre.
		transform.localPosition = new Vector3 (width * -0.72f, size * -0.72f, 1f);
		
		Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
		centerX = (int)pos.x;
		centerY = (int)pos.y;
		// The hit width is 3 world units times the scale, converted to pixels.
		this.width = Mathf.RoundToInt((transform.localScale.x * Screen.height / Camera.main.orthographicSize) * 1.5f);
	}
}
