/*
 * Holds the editor's shared component references in a static instance that is set in Awake and
 * cleared in OnDestroy, so other editor scripts reach each other through
 * EditorController.instance. It also keeps the diamond count, whose setter refreshes the on-screen
 * text, and the cached hero cell position. It recomputes camera zoom, scroll limits and palette
 * layout when the editor switches between normal and palette zoom.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MapEditor
{
  public class EditorController : MonoBehaviour
  {
    public static EditorController instance;

    public MEData data;
    public ScrollCamera scrollCamera;
    public EditorControls editorControls;
    public EditorCameraScale editorCameraScale;
    public EditorGenerateMap editorGenerateMap;
    public PaletteController paletteController;
    public SavePanelController savePanelController;

    public Text diamondsText;
    public int _numDiamonds;
    public int numDiamonds
    {
      get
      {
        return _numDiamonds;
      }
      set
      {
        _numDiamonds = value;
        updateNumDiamondsText();
      }
    }

    /// <summary>
    /// -1 means no hero position is cached, and EditorTile.paintPlayer then scans the grid for one.
    /// </summary>
    public int lastPlaterX = -1;
    public int lastPlaterY = -1;

    public GameObject eventListener;

    void Awake()
    {
      instance = this;
    }

    public void enableCameraMovement(bool enable)
    {
      editorControls.enabled = scrollCamera.enabled = enable;
    }

    void OnDestroy()
    {
      instance = null;
    }

    /**
     * Este método lo usamos para cambiar de zoom de normal a zoom de paleta y viceversa
     */
    public void adjustZoom()
    {
      editorCameraScale.updateZoomLimits();
      Camera.main.orthographicSize = instance.editorCameraScale.cameraScaleMaxZoom;
      scrollCamera.updateLimits();
      scrollCamera.checkLimits();
      paletteController.updatePositionAndScale();
    }

    public void changeToPaintZoom(bool back)
    {
      //Ratio de camera entre max y min
      float ratio = (Camera.main.transform.position.y - scrollCamera._minYdistanceCamera) / (scrollCamera._maxYdistanceCamera - scrollCamera._minYdistanceCamera);

      float previousZoom = instance.editorCameraScale.cameraScaleMaxZoom;
      editorCameraScale.updateZoomLimits();
      float newZoom = instance.editorCameraScale.cameraScaleMaxZoom;
      // Scales the current size by the change in max zoom, so if max zoom goes from 5 to 7, a size
      // of 4 becomes 5.6.
      float scaleRatio = newZoom / previousZoom;
      Camera.main.orthographicSize = Camera.main.orthographicSize * scaleRatio;
      scrollCamera.updateLimits();
      scrollCamera.checkLimits();
      paletteController.updatePositionAndScale();

      Vector3 newPosition = Camera.main.transform.position;
      // Maps the saved ratio onto the new bounds; with old bounds 0 to 10 and camera at 5, new
      // bounds 2 to 6 put it at 4.
      ratio = (scrollCamera._minYdistanceCamera + (scrollCamera._maxYdistanceCamera - scrollCamera._minYdistanceCamera) * ratio);
      // Equal old bounds make the ratio 0/0, which is NaN, and then the clamped position from
      // checkLimits is kept.
      if (!float.IsNaN(ratio) && !float.IsInfinity(ratio))
        newPosition.y = ratio;
      Camera.main.transform.position = newPosition;
    }

    void updateNumDiamondsText()
    {
      diamondsText.text = numDiamonds.ToString() + " x";
    }
  }
}
