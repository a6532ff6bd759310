/*
 * Drag-to-scroll for the editor's main camera inside limitesScroll, a rect around the map with
 * room for the palette below. A one-touch drag moves the camera with the touch and lets it
 * overshoot the bounds with square-root resistance. Once there isn't exactly one touch, the camera
 * eases back inside. updateLimits builds the rect from map size and zoom, updateCameraLimits turns
 * it into bounds for the camera centre, and checkLimits clamps at once.
 */
using UnityEngine;

namespace MapEditor
{
  public class ScrollCamera : MonoBehaviour
  {
    private Vector2 _firstTouch;
    private Vector3 _firstCameraPosition;
    public bool _scrolling { get; set; }

    public Rect limitesScroll;

    private Vector2 _posicionCamara;

    public Vector2 difference { get; set; }

    private float _timeCenterCamera;

    [HideInInspector]
    public float _maxXdistanceCamera;
    [HideInInspector]
    public float _minXdistanceCamera;
    [HideInInspector]
    public float _maxYdistanceCamera;
    [HideInInspector]
    public float _minYdistanceCamera;

    private EditorControls controls;

    /// <summary>
    /// Scrolling is blocked while this is positive, so each disableScroll needs a matching
    /// enableScroll.
    /// </summary>
    private int dontAllowScroll = 0;

    public EditorGenerateMap editorGenerateMap;

    private void Awake()
    {
      controls = GetComponent<EditorControls>();
      // updateLimits fills limitesScroll, which updateCameraLimits then reads, so the order
      // matters.
      updateLimits();
      updateCameraLimits();
    }

    void Update()
    {
      //El tiempo cuando se centra la cámara lo ignoramos
      if (_timeCenterCamera > 0)
      {
        _timeCenterCamera -= Time.deltaTime;
        return;
      }

      if (dontAllowScroll > 0)
      {
        _scrolling = false;
        return;
      }

      //Si se toca normal hacemos el puto scroll
      if (controls.numTouches == 1)
      {
        if (_scrolling)
        {
          // The offset is scaled by the view's world size, so a difference of 1 on x moves the
          // camera by 2 × orthographicSize × aspect, one full view width.
          difference = new Vector2(controls.posicion[0].x - _firstTouch.x, controls.posicion[0].y - _firstTouch.y);
          Vector3 newCameraPosition = _firstCameraPosition;
          newCameraPosition.x -= difference.x * Camera.main.orthographicSize * 2 * Screen.width / Screen.height;
          newCameraPosition.y += difference.y * Camera.main.orthographicSize * 2;
          // Overshoot past a bound is damped: 3 units beyond becomes (sqrt(4) - 1) / 5 = 0.2.
          if (newCameraPosition.y > _maxYdistanceCamera)
          {
            float dif = newCameraPosition.y - _maxYdistanceCamera;
            newCameraPosition.y = _maxYdistanceCamera + ((Mathf.Sqrt(dif + 1) - 1) / 5);
          }
          if (newCameraPosition.y < _minYdistanceCamera)
          {
            float dif = (_minYdistanceCamera - newCameraPosition.y);
            newCameraPosition.y = (_minYdistanceCamera) - (Mathf.Sqrt(dif + 1) - 1) / 5;
          }
          if (newCameraPosition.x > _maxXdistanceCamera)
          {
            float dif = newCameraPosition.x - _maxXdistanceCamera;
            newCameraPosition.x = _maxXdistanceCamera + ((Mathf.Sqrt(dif + 1) - 1) / 5);
          }
          if (newCameraPosition.x < _minXdistanceCamera)
          {
            float dif = _minXdistanceCamera - newCameraPosition.x;
            newCameraPosition.x = (_minXdistanceCamera) - (Mathf.Sqrt(dif + 1) - 1) / 5;
          }
          Camera.main.transform.position = newCameraPosition;
        }
        else
        {
          // The first frame of a drag only records the start touch and camera position, which
          // later frames move from. It also refreshes the bounds for the current zoom.
          _scrolling = true;
          _firstTouch = controls.posicion[0];
          _firstCameraPosition = Camera.main.transform.position;
          updateCameraLimits();
        }
      }
      else
      {
        // Each frame the camera closes deltaTime × 6 of any overshoot, about 10% at 60 frames per
        // second.
        Vector3 newCameraPosition = Camera.main.transform.position;
        const float inc = 6f;
        if (newCameraPosition.y > _maxYdistanceCamera)
        {
          float dif = newCameraPosition.y - _maxYdistanceCamera;
          newCameraPosition.y -= dif * Time.deltaTime * inc;
        }
        if (newCameraPosition.y < _minYdistanceCamera)
        {
          float dif = _minYdistanceCamera - newCameraPosition.y;
          newCameraPosition.y += dif * Time.deltaTime * inc;
        }
        if (newCameraPosition.x > _maxXdistanceCamera)
        {
          float dif = newCameraPosition.x - _maxXdistanceCamera;
          newCameraPosition.x -= dif * Time.deltaTime * inc;
        }
        if (newCameraPosition.x < _minXdistanceCamera)
        {
          float dif = _minXdistanceCamera - newCameraPosition.x;
          newCameraPosition.x += dif * Time.deltaTime * inc;
        }
        Camera.main.transform.position = newCameraPosition;
        _scrolling = false;
      }
    }

    //Dependiendo de la altura actualizamos los limites de la cámara
    void updateCameraLimits()
    {
      // The centre bounds are the rect shrunk by half the view height vertically and by half the
      // view width horizontally. updateLimits keeps the rect at least as large as the view at the
      // zoom it used, so min doesn't exceed max.
      _maxYdistanceCamera = limitesScroll.y + limitesScroll.height - Camera.main.orthographicSize;
      _minYdistanceCamera = limitesScroll.y + Camera.main.orthographicSize;

      _maxXdistanceCamera = limitesScroll.x + limitesScroll.width - Camera.main.orthographicSize * Screen.width / Screen.height;
      _minXdistanceCamera = limitesScroll.x + Camera.main.orthographicSize * Screen.width / Screen.height;
    }

    /// <summary>
    /// A hard clamp with no easing, used by EditorController after zoom changes.
    /// </summary>
    public void checkLimits()
    {
      updateCameraLimits();
      Vector3 newCameraPosition = Camera.main.transform.position;
      if (newCameraPosition.y > _maxYdistanceCamera)
      {
        newCameraPosition.y = _maxYdistanceCamera;
      }
      if (newCameraPosition.y < _minYdistanceCamera)
      {
        newCameraPosition.y = _minYdistanceCamera;
      }
      if (newCameraPosition.x > _maxXdistanceCamera)
      {
        newCameraPosition.x = _maxXdistanceCamera;
      }
      if (newCameraPosition.x < _minXdistanceCamera)
      {
        newCameraPosition.x = _minXdistanceCamera;
      }

      Camera.main.transform.position = newCameraPosition;
    }

    public void disableScroll()
    {
      dontAllowScroll++;
    }

    public void enableScroll()
    {
      dontAllowScroll--;
    }

    public void updateLimits()
    {
      // Room below the map for the palette, taller while the paint palette is active and scaled
      // with zoom, so at size 5 it is 2.1 or 1.1 units.
      float paletteHeight = (EditorController.instance.paletteController.paintPaletteActive ? 2.1f : 1.1f) * Camera.main.orthographicSize / 5f;

      // Cells are centred on integer positions, so -0.6 and width + 0.2 leave 0.1 of margin past
      // the outer cell edges at -0.5 and width - 0.5.
      limitesScroll.x = -.6f;
      limitesScroll.y = -.6f + -paletteHeight;
      limitesScroll.width = editorGenerateMap.width + 0.2f;
      limitesScroll.height = editorGenerateMap.height + paletteHeight + 0.2f;
      float mapWidthInView = Camera.main.orthographicSize * 2 * Screen.width / Screen.height;
      // A map narrower than the view is widened to the view and centred. With a view of 10 and a
      // rect of 6, x moves left by 2 and the camera's x bounds collapse to a single centred value.
      if (limitesScroll.width < mapWidthInView)
      {
        float dif = mapWidthInView - limitesScroll.width;
        limitesScroll.width = mapWidthInView;
        limitesScroll.x -= dif / 2;
      }
      float mapHeightInView = Camera.main.orthographicSize * 2;
      if (limitesScroll.height < mapHeightInView)
      {
        float dif = mapHeightInView - limitesScroll.height;
        limitesScroll.height = mapHeightInView;
        limitesScroll.y -= dif / 2;
      }
    }
  }
}
