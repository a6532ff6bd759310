/*
 * Scene singleton that owns the touch pad, the jump button and the background. restart resets
 * them, links the camera zoom to the hero's camera and zeroes the counter. updateButtonsSize
 * refits them after the camera size changes.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
  public static GameController instance;
  public TouchPad touchPad;
  public JumpButton jumpButton;
  public Background background;
  public bool updateCamera;
  
  private void Awake() {
    instance = this;
  }
  
  public void restart() {
    touchPad.init();
    jumpButton.init();
    updateButtonsSize();
    Camera.main.GetComponent<GameCameraScale>().assignCameraPlayer();
    Counter.restartCounter();
  }
  
  public void updateButtonsSize() {
    touchPad.updateSize();
    jumpButton.updateSize();
    background.adjust();
  }
  
  public void backButton() {
    // A map index of -1 means the level came from the editor, so the back button returns there.
    if (Util.CURRENT_MAP == -1) {
      Application.LoadLevel("editor");
    } else {
      Application.LoadLevel("Menu");
    }
  }
  
  private void Update() {
    // Other code sets this flag to request one resize on the next frame.
    if (updateCamera) {
      updateCamera = false;
      updateButtonsSize();
    }
  }

  private void OnDestroy() {
    instance = null;
  }
}
