using UnityEngine;

public class Background : MonoBehaviour {

  private void Start() {
    GetComponent<SpriteRenderer>().sprite	= Resources.Load<Sprite>("Sprites/Background/background" + Util.CURRENT_WORLD);
  }
  
  public void adjust() {
    // This is the visible world width. For example, size 5 at 1920×1080 gives 2·5·1920/1080 ≈
    // 17.8.
    float worldScreenHeight = 2f * Camera.main.orthographicSize * Screen.width / Screen.height;
    transform.localScale = worldScreenHeight * Vector3.one;
  }
}
