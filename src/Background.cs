/*
 * Loads the current world's background sprite when the scene starts, and scales the object so its
 * width matches the camera's visible world width.
 */
using UnityEngine;

public class Background : MonoBehaviour {

  private void Start() {
    GetComponent<SpriteRenderer>().sprite	= Resources.Load<Sprite>("Sprites/Background/background" + Util.CURRENT_WORLD);
  }
  
  public void adjust() {
    // For example, size 5 at 1920×1080 gives 2·5·1920/1080 ≈ 17.8.
    float worldScreenWidth = 2f * Camera.main.orthographicSize * Screen.width / Screen.height;
    transform.localScale = worldScreenWidth * Vector3.one;
  }
}
