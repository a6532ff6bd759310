/*
 * Fades the listed UI graphics from transparent to their set colors over three seconds. Its button
 * destroys the menu and restarts the level through MapLoader. show creates the menu from a
 * Resources prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartMenu : MonoBehaviour {
  private const float	APPEAR_TIME	= 3;

  public MaskableGraphic[] appearImages;
  public Color[]	targetColor;
  private float	time;
  private bool	transition;

  private void Awake() {
    // Stores each graphic's color as its target, then applies the first fade step at once so
    // nothing is drawn fully opaque before the fade starts.
    transition	= true;
    initColors();
    transitionUpdate();
  }
  
  private void Start() {
    GetComponentInChildren<Canvas>().worldCamera	= Camera.main;
  }

  private void initColors() {
    targetColor = new Color[appearImages.Length];
    for (int i = 0; i < appearImages.Length; i++) {
      targetColor[i]	= appearImages[i].color;
    }
  }
  
  private void Update() {
    transitionUpdate();
  }
  
  private void transitionUpdate() {
    if (!transition) {
      return;
    }
    // time runs from 0 to 1. For example, at 1.5 s each alpha is half of its target alpha.
    time += Time.deltaTime / APPEAR_TIME;
    if (time > 1) {
      time		= 1;
      transition	= false;
    }
    for (int i = 0; i < appearImages.Length; i++) {
      Color	targetColor2	= targetColor[ i ];
      targetColor2.a	= targetColor[ i ].a * time;
      appearImages[ i ].color	= targetColor2;
    }
  }

  public void restartButton() {
    // Destroy is deferred, so the restart call after it still runs.
    Destroy(this.gameObject);
    MapLoader.instance.restart();
  }
  
  public static void show() {
    GameObject obj	= Resources.Load<GameObject>("Prefabs/Menu/RestartMenu");
    obj	= (GameObject) Instantiate(obj);
  }
}
