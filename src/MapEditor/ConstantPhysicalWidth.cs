using UnityEngine;

namespace MapEditor
{
[ExecuteInEditMode]
public class ConstantPhysicalWidth : MonoBehaviour
{
  /**
   * Computer pixels / inch
   */
  public const float COMPUTER_DPI = 91f;

  /**
   * Designed device pixels / inch
   */
  const float DESIGNED_DPI = 91.79f;

  public RectTransform showHide;

  public float width;

  void Start()
  {
    if (Application.isPlaying)
      updateWidth();
  }

  void Update()
  {
  }

  void updateWidth()
  {
    // If Screen.dpi is 0, widthInches becomes infinite and the panel width rounds to 0.
    float dpi = Screen.dpi;
    //el width deberia ser en centimetros
    float widthInches = Screen.width / dpi;
    float px = 8.715547f;
    const float CANVAS_IMAGE_WIDTH = 800;
    RectTransform rt = GetComponent<RectTransform>();
    // Wider screens get wider panels, and physically larger ones narrower panels. Aspect 16/9,
    // width 0.1 and widthInches 4 give about 232.
    int widthPanel = Mathf.RoundToInt(((float)Screen.width / Screen.height) * 3f / 4f * width * CANVAS_IMAGE_WIDTH * px / widthInches);
    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthPanel);
    // The show/hide handle sits at the panel's right edge.
    showHide.localPosition = new Vector3(widthPanel, showHide.localPosition.y, 0);
    int widthShowHide = Mathf.RoundToInt(widthPanel * .10f);
    showHide.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthShowHide);
    // The handle is 3.88 times taller than wide. Its collider is 1.5 times larger in both
    // directions and shifted right by half the handle width.
    showHide.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, widthShowHide * 3.88f);
    // Hiding moves the panel left by its full width. Start runs after SavePanelAppear.Awake, so
    // this replaces the -282 default.
    GetComponent<SavePanelAppear>().hidePosX = -widthPanel;
    BoxCollider2D bc = showHide.GetComponent<BoxCollider2D>();
    bc.size = new Vector2(widthShowHide * 1.5f, widthShowHide * 3.88f * 1.5f);
    bc.center = new Vector2(widthShowHide / 2f, 0);
  }
}
}
