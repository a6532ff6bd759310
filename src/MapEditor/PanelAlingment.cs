using UnityEngine;

namespace MapEditor
{
[ExecuteInEditMode]
public class PanelAlingment : MonoBehaviour
{
  public RectTransform topPanel;
  public RectTransform downPanel;

  void Start()
  {
    if (!Application.isPlaying)
      return;
    updatePanels();
  }

  void Update()
  {
  }

  /// <summary>
  /// Splits a fixed 480 between the two panels. The top height is inversely proportional to screen
  /// height in inches. At 3 inches the top gets 107 and the bottom 373.
  /// </summary>
  void updatePanels()
  {
    float dpi = Screen.dpi;
    int widthPanel = 480;
    //el width deberia ser en centimetros
    float wcm = Screen.height / dpi;

    int widthTopPanel = Mathf.RoundToInt(320.00003f / wcm);
    topPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, widthTopPanel);
    downPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, widthPanel - widthTopPanel);
  }
}
}
