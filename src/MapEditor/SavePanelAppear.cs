/*
 * Slides the panel horizontally between anchored x = 0 when shown and hidePosX when hidden each
 * time clickShowHide is called, and swaps the arrow sprite. hidePosX starts at -282 and
 * ConstantPhysicalWidth overwrites it with the computed panel width.
 */
using UnityEngine;

namespace MapEditor
{
public class SavePanelAppear : MonoBehaviour
{
  public float hidePosX { get; set; }

  private float VELOCITY;
  private bool isHide;
  public UnityEngine.UI.Image showHideArrow;

  public Sprite hideSprite;
  public Sprite showSprite;

  /*Calculo de posiciones del motion*/
  private Vector2 anchoredPosition;

  /*componentes*/
  private RectTransform _rectTransform;

  bool _animating;

  void Awake()
  {
    hidePosX = -282;
    _rectTransform = GetComponent<RectTransform>();
  }

  public void clickShowHide()
  {
    // A click during a slide reverses direction from the current position.
    isHide = !isHide;
    _animating = true;

    showHideArrow.sprite = isHide ? showSprite : hideSprite;
  }

  void Update()
  {
    if (!_animating)
      return;
    // Speed is twice the hide distance per second, so a full slide takes about half a second
    // whatever the panel width.
    VELOCITY = Mathf.Abs(hidePosX) * 2;
    anchoredPosition = _rectTransform.anchoredPosition;
    if (isHide)
    {
      anchoredPosition.x -= Time.deltaTime * VELOCITY;
      if (anchoredPosition.x < hidePosX)
      {
        anchoredPosition.x = hidePosX;
        _animating = false;
      }
    }
    else
    {
      anchoredPosition.x += Time.deltaTime * VELOCITY;
      if (anchoredPosition.x > 0)
      {
        anchoredPosition.x = 0;
        _animating = false;
      }
    }
    _rectTransform.anchoredPosition = anchoredPosition;
  }
}
}
