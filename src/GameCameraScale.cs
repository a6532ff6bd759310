/*
 * Handles pinch zoom of the main orthographic camera. Awake sets the zoom limits from the screen
 * shape. On each frame that RotationControls reports scaling and neither on-screen button is held,
 * it queues an end-of-frame step. That step divides the camera size, clamps it, and then has
 * PlayerCamera and GameController recompute their bounds and sizes. assignCameraPlayer must run
 * before the first zoom.
 */
using UnityEngine;
using System.Collections;

public class GameCameraScale : MonoBehaviour {
  private const float INTERFACE_SIZE			= 0.11f;
  public const float	CAMERA_SCALE_MIN_ZOOM	= 4f;
 
  private PlayerCamera playerCamera;
  
  private RotationControls rotationControls;

  public float	cameraScaleMaxZoom	{ get; set; }
  public float	cameraScaleMinZoom	{ get; set; }

  private void Awake() {
    // The limits grow with the square root of height/width. For example, a 1080×1920 portrait
    // screen gives sqrt(30·1.78)≈7.3 as the minimum and sqrt(100·1.78)≈13.3 as the maximum.
    cameraScaleMinZoom			= Mathf.Sqrt(30f * Screen.height / Screen.width);
    cameraScaleMaxZoom			= Mathf.Sqrt(100f * Screen.height / Screen.width);
    
    if (Screen.dpi != 0) {
      // Screen area in square inches divided by 9, raised to the power 0.1, slightly raises the
      // maximum zoom on physically larger screens.
      cameraScaleMaxZoom	*= Mathf.Pow((Screen.width * Screen.height / Screen.dpi / Screen.dpi) / 9, 0.1f);
    }
    
    rotationControls		= GetComponent<RotationControls>();
  }
  
  private void checkZoomLimits() {
    if (Camera.main.orthographicSize > cameraScaleMaxZoom) {
      Camera.main.orthographicSize = cameraScaleMaxZoom;
    }
    if (Camera.main.orthographicSize < cameraScaleMinZoom) {
      Camera.main.orthographicSize = cameraScaleMinZoom;
    }
  }

  private void Update() {
    if (rotationControls.scaling) {
      if (GameController.instance.jumpButton.touching || GameController.instance.touchPad.touching) {
        return;
      }
      StartCoroutine(update2());

      ZoomTutorial.scaling( rotationControls.scale );
    }
  }
  
  private IEnumerator update2() {
    yield return new WaitForEndOfFrame();
    // A positive scale shrinks the size, which zooms in. For example, size 10 with scale 0.25
    // becomes 8.
    Camera.main.orthographicSize /= 1f + rotationControls.scale;
    checkZoomLimits();
    playerCamera.recalculateLimits();
    GameController.instance.updateButtonsSize();
  }
  
  public void assignCameraPlayer() {
    playerCamera = Hero.instance.GetComponent<PlayerCamera>();
  }
}
