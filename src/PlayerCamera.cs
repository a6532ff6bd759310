/*
 * Moves the main camera to follow the object it is attached to. It keeps that object within a
 * third of the view from the centre, and clamps the camera so the view stays over the map. While
 * the hero is at rest, a one-finger drag pans the camera instead. Start reads MapLoader's static
 * size, so the map must be loaded first. recalculateLimits repeats the sizing and clamping after a
 * zoom.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {
  /// <summary>
  /// Maximo desplazamiento que puede tener el jugador en X
  /// </summary>
  private float MAX_DIFF_X = 5;
  
  /// <summary>
  /// Maximo desplazameinto que puede tener el jugador en Y
  /// </summary>
  private float MAX_DIFF_Y = 5;
  private Transform	cameraTransform;

  private int	mapWidth;
  private int	mapHeight;

  private float	cameraWidth;
  private float	cameraHeight;
  private float	cameraMinX;
  private float	cameraMaxX;
  private float	cameraMinY;
  private float	cameraMaxY;
  /// <summary>
  /// True while a one-finger drag pan is in progress.
  /// </summary>
  private bool	_touching;

  private Vector2 _lastTouch;

  /// <summary>
  /// Touch count from the previous frame, used so that a drag starts only when the count goes from
  /// 0 to 1.
  /// </summary>
  private int	numTouches;

  private void Awake() {
    cameraTransform		= Camera.main.transform;
    // Sets the starting size. For example, 60 on a 1080×1920 portrait screen gives
    // sqrt(60·1.78)≈10.3.
    awake2(60);
  }
  
  /// <summary>
  /// A size of 0 keeps the current camera size. In both cases the half extents and the follow
  /// margins, a third of each half extent, are recomputed.
  /// </summary>
  private void awake2(float size = 0) {
    float newSize;
    if (size == 0) {
      newSize = Camera.main.orthographicSize;
    } else {
      newSize				= Mathf.Sqrt(size * Screen.height / Screen.width);
    }
    Camera.main.orthographicSize	= newSize;

    // These are half extents in world units, because orthographicSize is half the view height.
    cameraWidth		= Camera.main.orthographicSize * Screen.width / Screen.height;
    cameraHeight	= Camera.main.orthographicSize;
    
    MAX_DIFF_X		= cameraWidth / 3;
    MAX_DIFF_Y		= cameraHeight / 3;
  }
  
  private void Start() {
    mapWidth		= MapLoader.width;
    mapHeight		= MapLoader.height;
    
    // Cell centres sit on whole coordinates, so the map spans -0.5 to width - 0.5. For example,
    // width 20 and half width 6 allow x from 5.5 to 13.5.
    cameraMinX		= cameraWidth - 0.5f;
    cameraMaxX		= mapWidth - cameraWidth - 0.5f;
    cameraMinY		= cameraHeight - 0.5f;
    cameraMaxY		= mapHeight - cameraHeight - 0.5f;
    
    // When the view is larger than the map the bounds cross, and swapping them keeps min below max
    // for applyCameraLimits.
    if (cameraMinX > cameraMaxX) {
      float x		= cameraMinX;
      cameraMinX	= cameraMaxX;
      cameraMaxX	= x;
    }
    if (cameraMinY > cameraMaxY) {
      float y		= cameraMinY;
      cameraMinY	= cameraMaxY;
      cameraMaxY	= y;
    }
    
    cameraTransform.position	= applyCameraLimits( getCameraCenterPlayerPosition() );
  }
  
  private void Update() {
    if (Hero.instance.isDead) {
      return;
    }

    Vector3 pos	= applyCameraLimits(getTargetPos());
    // Eases toward the clamped target, covering about 5·deltaTime of the remaining distance each
    // frame.
    cameraTransform.position	= Vector3.Lerp(Camera.main.transform.position, pos, Time.deltaTime * 5);
  }
  
  private Vector3 getTargetPos() {
    Vector3 pos;
    if (_touching) {
      pos		= Camera.main.transform.position;
      // The drag ends when a second finger lands or all fingers lift.
      _touching	&= Input.touchCount == 1;
      
      if (_touching) {
        // Any movement of the hero's rigidbody cancels the drag.
        if (Hero.instance.rigidbody2D.velocity != Vector2.zero) {
          _touching	= false;
        } else {
          Vector2 touchPosWorld	= (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
          
          // Shifts the current camera position by the gap between the grabbed point and the
          // finger's current world point, pulling the grabbed point back under the finger.
          Vector2 size		= _lastTouch - touchPosWorld;
          pos	+= (Vector3) size;

          ZoomTutorial.scaling(size.magnitude / 100f);
        }
      }

    } else {
      // A drag can start only on the frame the touch count goes from zero to exactly one.
      _touching	= numTouches == 0 && Input.touchCount == 1;
      if (_touching) {
        if (Hero.instance.rigidbody2D.velocity != Vector2.zero) {
          _touching	= false;
        } else {
          _lastTouch	= (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
      }
      numTouches	= Input.touchCount;
      
      pos		= getCameraCenterPlayerPosition();
    }
    return pos;
  }

  /// <summary>
  /// Dead-zone follow: the camera moves only when the target is more than the margin away. For
  /// example, with a margin of 2, camera x at 0 and target x at 3, camera x becomes 1.
  /// </summary>
  private Vector3 getCameraCenterPlayerPosition() {
    Vector3 pos		= cameraTransform.position;
    float diffx	= transform.position.x - pos.x;
    float diffy = transform.position.y - pos.y;

    if (diffx > MAX_DIFF_X) {
      pos.x = transform.position.x - MAX_DIFF_X;
    } else if (diffx < - MAX_DIFF_X) {
      pos.x = transform.position.x + MAX_DIFF_X;
    }
    
    if (diffy > MAX_DIFF_Y) {
      pos.y = transform.position.y - MAX_DIFF_Y;
    } else if (diffy < - MAX_DIFF_Y) {
      pos.y = transform.position.y + MAX_DIFF_Y;
    }
    
    return pos;
  }
  
  private Vector3 applyCameraLimits(Vector3 pos) {
    if (pos.x < cameraMinX) {
      pos.x	= cameraMinX;
    } else if (pos.x > cameraMaxX) {
      pos.x	= cameraMaxX;
    }
    if (pos.y < cameraMinY) {
      pos.y	= cameraMinY;
    } else if (pos.y > cameraMaxY) {
      pos.y	= cameraMaxY;
    }
    return pos;
  }

  /// <summary>
  /// awake2 with no size keeps the zoomed orthographic size. Start then recomputes the clamps and
  /// snaps the camera without easing.
  /// </summary>
  public void recalculateLimits() {
    awake2();
    Start();
  }
}
