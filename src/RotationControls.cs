/*
 * Measures a two-finger pinch, but only while the hero stands still and neither the touch pad nor
 * the jump button holds a touch. scale gives the per-frame change in finger distance, and scaling
 * tells whether a pinch is in progress.
 */
using UnityEngine;

public class RotationControls : MonoBehaviour {
	public float scale{
		get{ return _scale;}
	}
	public bool scaling{
		get{ return _scaling;}
	}
	float _scale;
	bool _scaling;
	const int MAX_TOUCHES = 2;
	float _distanceAnt;
	Vector2 lastTouchLocation1, lastTouchLocation2;
	float _pixelInches;
	Vector2[] posicion = new Vector2[MAX_TOUCHES];
	TouchPad touchPad;
	JumpButton jumpButton;
	
	void Awake(){
		// Distances are divided by the geometric mean of the screen sides to make them
		// resolution-independent: 1920×1080 gives 1440.
		_pixelInches = Mathf.Sqrt (Screen.width * Screen.height);
	}
	
	void Start () {
		touchPad = GameController.instance.touchPad;
		jumpButton = GameController.instance.jumpButton;
	}
	
	void Update () {
		// Any failing condition ends the pinch, so the next valid frame restarts at scale 0
		// instead of jumping from a stale distance.
		if (Input.touchCount != 2 || Hero.instance == null || Hero.instance.rigidbody2D.velocity != Vector2.zero || touchPad.movingTouch || jumpButton.jumpingTouch ) {
			_scaling = false;
			return;
		}
		int i = 0;
		foreach (Touch v in Input.touches) {
			if (i >= MAX_TOUCHES) {
				break;
			}
			posicion [i].x = v.position.x / Screen.width;
			posicion [i].y = 1 - v.position.y / Screen.height;
			i++;
		}

		Touch touch1 = Input.touches [0];
		Touch touch2 = Input.touches [1];
		
		// Flipping y to a top-left origin leaves distances unchanged.
		lastTouchLocation1 = new Vector2 (touch1.position.x, (Screen.height - touch1.position.y)) / _pixelInches;
		lastTouchLocation2 = new Vector2 (touch2.position.x, (Screen.height - touch2.position.y)) / _pixelInches;
		
		
		float distance = Vector2.Distance (lastTouchLocation1, lastTouchLocation2);

		// The first pinch frame reports 0. Later frames report the distance change, positive while
		// the fingers spread.
		_scale = (_scaling) ? distance - _distanceAnt : 0;
		
		_scaling = true;
		
		_distanceAnt = distance;




	}
}
