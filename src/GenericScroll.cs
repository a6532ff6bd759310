/*
 * Turns one-finger horizontal drags into paging between NUM_MENUS pages, then eases to the chosen
 * page. Positions are in screen widths and are negative, so page n sits at -n. A state machine in
 * Update switches between waiting, following the finger and centring, and tells the same object
 * when a drag starts and finishes through messages.
 */
using UnityEngine;

public class GenericScroll : MonoBehaviour {

    const float MARGEN_COGER_SCROLL = 0.35f;
    const float MOVEMENT_INCREMENT_FACTOR = 1.2f;
    const float maxResistenciaBordes = 2f;

    enum EScrollState { eNone, eMoving, eCentre};
    public int NUM_MENUS;
    public float VELOCITY=10f;
    public float avoidShake=0.1f;
    public Rect scrollDontMoveRect;
    public bool blockScroll=false;

    public float _scrollPosition;

    float _startPosition;
    Vector2 _totalMovement;
    Vector2 _firstTouch;
    Vector2 _touchPosition;
    EScrollState _state;
    float _timeStartMoving;
    int _touchId;
    float MOVEMENT_INCREMENT_FACTOR_UNITS;


    public float scrollPosition {
        get {
            return -_scrollPosition;
        }
    }

    public int menuPosition {
        get;
        set;
    }


    void Awake() {
        blockScroll=false;
        // Divides x by the aspect ratio and widens the rect by twice the shift, so its center
        // stays put: x 0.2 at aspect 2 becomes 0.1, and the width grows by 0.2.
        float newX=scrollDontMoveRect.x/((float)Screen.width/Screen.height);
        scrollDontMoveRect.width=scrollDontMoveRect.width+(scrollDontMoveRect.x-newX)*2;
        scrollDontMoveRect.x=newX;
    }

    public void Update() {
        switch (_state) {
            case EScrollState.eNone:
                startMoving();
                break;
            case EScrollState.eMoving:
                if (findScrollTouch())
                    movingScroll(_touchPosition);
                else
                    finishMoving(true);
                break;
            // A new touch during centring takes over, since startMoving switches the state to
            // moving.
            case EScrollState.eCentre:
                startMoving();
                centre();
                break;
        }
    }

    public void startMoving() {
        if (blockScroll)
            return;

        if (Input.touchCount != 1)
            return;

        _touchPosition = Input.touches[0].position;
        _touchId = Input.touches[0].fingerId;
        _firstTouch = _touchPosition;
        _totalMovement = Vector2.zero;
        _timeStartMoving = Time.time;
        _state=EScrollState.eMoving;
        _startPosition = _scrollPosition;
        gameObject.SendMessage("ScrollStartMoving", SendMessageOptions.DontRequireReceiver);
    }

    bool findScrollTouch() {
        foreach (Touch t in Input.touches) {
            if (t.fingerId == _touchId) {
                _touchPosition = t.position;
                return true;
            }
        }
        return false;
    }

    void movingScroll(Vector2 touchPosition) {

        Vector2 movement = new Vector2(touchPosition.x - _firstTouch.x,
                touchPosition.y - _firstTouch.y) / Screen.width;

        // Adds the full offset from the first touch every frame, so the shake threshold grows with
        // the whole drag rather than with single-frame deltas.
        _totalMovement.x += Mathf.Abs(movement.x);
        _totalMovement.y += Mathf.Abs(movement.y);

        if (_totalMovement.x < avoidShake)
            return;

        _scrollPosition = _startPosition + movement.x;
        if (_scrollPosition > 0) {
            float x = _scrollPosition;
            // Dragging past the first page is damped: a raw 0.44 beyond 0 shows as sqrt(1.44) - 1
            // = 0.2.
            _scrollPosition = Mathf.Sqrt(x + 1) - 1;
        }
        if (_scrollPosition < -(NUM_MENUS - 1)) {
            float x =  -_scrollPosition - (NUM_MENUS - 1);
            _scrollPosition = -(NUM_MENUS - 1 + Mathf.Sqrt(x + 1) - 1);
        }
    }

    void finishMoving(bool checkChangePosition) {

        float time = Time.time - _timeStartMoving;

        // Elapsed seconds, capped at 1, set the swipe threshold: a 0.3-second flick needs a tenth
        // of the screen width, and a drag of one second or more needs a third.
        float velocity = time;
        if (velocity > 1)
            velocity = 1;

        float distanceX = (_touchPosition.x - _firstTouch.x) / Screen.width;

        int prev = menuPosition;
        if (checkChangePosition) {
            // A finger moving right (positive distance) goes back one page.
            if (distanceX > velocity / 3)
                menuPosition--;
            else if (distanceX < -velocity / 3)
                menuPosition++;
        }
        if (menuPosition < 0)
            menuPosition = 0;
        else if (menuPosition >= NUM_MENUS)
            menuPosition = NUM_MENUS-1;
        startCentring();
        gameObject.SendMessage("ScrollFinishMoving", prev!=menuPosition, SendMessageOptions.DontRequireReceiver);
    }

	float _currentVelocity;
	int numRebounds;
	float MAX_VEL;
	
	public void startCentring() {
		_state=EScrollState.eCentre;
		_currentVelocity=0;
		numRebounds=1;
		// The field starts at 0, so the first centring is capped at 0.1 and every later one at
		// 0.2.
		MAX_VEL = MAX_VEL==0?0.1f:0.2f;
		centre();
	}

	void centre() {
		float v0 = _scrollPosition;
		float v1 = -menuPosition;
		float dist = v0-v1;
		float dest = -dist;
		// At 60 fps t is 0.25; from -0.5 toward page 1 the target velocity is -0.5, eased to
		// -0.125, then clamped to -0.1 on the first centring, which moves the position by 0.025.
		float t=Time.deltaTime*15;
		float acceleration= (dest-_currentVelocity)*t;
		float prevSpeed=_currentVelocity;
		_currentVelocity+=acceleration;
		if (_currentVelocity<-MAX_VEL)
			_currentVelocity=-MAX_VEL;
		if (_currentVelocity>MAX_VEL)
			_currentVelocity=MAX_VEL;
		_scrollPosition+=_currentVelocity*t;
		if (Mathf.Abs(dist)<0.01f) {
			// Snaps to the page once within 0.01 if almost stopped, or once the velocity has
			// reversed after overshooting.
			if (Mathf.Abs(_currentVelocity)<0.0001f || numRebounds<=0) {
				_scrollPosition=v1;
				_state=EScrollState.eNone;
				return;
			}
		}
		if (_currentVelocity*prevSpeed<0)
			numRebounds--;
	}

    public void setNumMenu(int numMenu) {
        _scrollPosition = -numMenu;
        menuPosition = numMenu;
        _state=EScrollState.eNone;
    }
	
	/// <summary>
	/// Keeps the current position and animates to the page instead of jumping there as setNumMenu
	/// does.
	/// </summary>
	public void scrollToMenu(int numMenu) {
        float position = _scrollPosition;
		setNumMenu(numMenu);
        _scrollPosition = position;
        startCentring();
	}
}
