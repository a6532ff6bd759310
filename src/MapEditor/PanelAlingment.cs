/*
 * At play start, splits a fixed height of 480 between the top and bottom panels. The top panel
 * gets about 320 divided by the screen height in inches, so a screen 4 inches tall gives 80 to the
 * top panel and 400 to the bottom.
 */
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

  void updatePanels()
  {
    float dpi = Screen.dpi;
    int panelsHeight = 480;
    //el width deberia ser en centimetros
    float heightInches = Screen.height / dpi;

    int topPanelHeight = Mathf.RoundToInt(320.00003f / heightInches);
    topPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, topPanelHeight);
    downPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelsHeight - topPanelHeight);
  }
}
}
