/*
 * Round on-screen jump button. Each frame it tests every touch against a circle in screen pixels.
 * It calls HeroControls.jump on the first touching frame and jumpRelease when touches leave, and
 * dims its sprite while released.
 */
using UnityEngine;

public class JumpButton : MonoBehaviour {
	/// <summary>
	/// updateSize recomputes these screen-pixel values. width acts as the circle's diameter,
	/// because offsets are doubled before being compared with 1.
	/// </summary>
	public int centerX;
	public int centerY;
	public int width;
	bool touchLastFrame;
	public bool touching {
		get;
		set;
	}
	
	HeroControls heroControls;
	
	void Awake () {
		// The renderer is fetched in Awake so it exists before jumpPress can run.
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}
	
	void Start () {
		init ();
		updateSize ();
	}
	
	public void init () {
		// Hero.instance, set in Hero.Awake, must exist by Start.
		heroControls = Hero.instance.GetComponent<HeroControls>();
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// touching is rebuilt every frame, and touchLastFrame turns it into press and release
		// edges, so holding a finger does not jump again each frame.
		touching = false;
		foreach (Touch touch in Input.touches) {
			click (touch.position);
		}
		
		if (touching) {
			if (!touchLastFrame) {
				jumpPress ();
			}
		}
		else if (touchLastFrame) {
			jumpRelease();
		}
		
		touchLastFrame = touching;
	}
	
	
	void click (Vector2 touch) {
		// Offsets are normalised by the diameter. With width 200, a touch 60 px right of centre
		// gives ex 0.6 and hits; at 100 px it sits on the edge and misses.
		float ex = ((touch.x - centerX) / width) * 2f;
		float ey = ((touch.y - centerY) / width) * 2f;
		
		if (new Vector2 (ex, ey).magnitude < 1) {
			touching = true;
		}
	}
	
	public void updateSize () {
		float size = Camera.main.orthographicSize;
		float width = Camera.main.orthographicSize * Screen.width / Screen.height;
		// Placed at the bottom right as fractions of the camera's half-width and half-height. At
		// orthographic size 5.8 the scale is 0.5.
		transform.localScale = size / 5.8f * 0.5f * Vector3.one;
		transform.localPosition = new Vector3 (width * 0.83f, size * -0.73f, 1f);

		Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
		centerX = (int)pos.x;
		centerY = (int)pos.y;
		// The hit diameter is 7 world units times the scale, converted to pixels, since
		// Screen.height / orthographicSize is the pixel count of two world units.
		this.width = Mathf.RoundToInt((transform.localScale.x * Screen.height / Camera.main.orthographicSize) * 3.5f);
	}
	
	/// <summary>
	/// RotationControls reads jumpingTouch to suppress pinching while jump is held.
	/// </summary>
	public bool jumpingTouch;
	SpriteRenderer spriteRenderer;
	void jumpPress () {
		jumpingTouch = true;
		spriteRenderer.color = Color.white;
		heroControls.jump ();
	}
	
	void jumpRelease () {
		jumpingTouch = false;
		heroControls.jumpRelease ();
		spriteRenderer.color = new Color (1,1,1,0.75f);
	}
}
