/*
 * Switches the palette at the bottom of the view between the settings palette and the paint
 * palette. changePalette hides both at once, flips paintPaletteActive, toggles the save panel and
 * the paint zoom, and notifies the event listener. Update then waits until every touch and the
 * left mouse button are released. Only then does it show the chosen palette and set multitouch
 * pressing and camera movement to match.
 */
using UnityEngine;

namespace MapEditor{
public class PaletteController : MonoBehaviour {
	private const float MARGIN = 0.1f;
	public SavePanelController savePanelController;
	private bool changeWhenMouseUp = false;
	private int _palettePaintMinWidth = 8; 
	private int _paletteEditorMinWidth = 12;

	public PaintPalette paintPalette {get;set;}
	public SettingsPalette settingsPalette {get;set;}
	public bool paintPaletteActive {get;set;}

	void Awake () {
		paintPalette = GetComponentInChildren<PaintPalette>();
		settingsPalette = GetComponentInChildren<SettingsPalette>();
	}

	void Start () {
		transform.parent = Camera.main.transform;
		updatePositionAndScale();
		paintPalette.gameObject.SetActive(false);
		settingsPalette.gameObject.SetActive(true);
		MultiTouchButtonController.instance.checkPressing = false;
		EditorController.instance.enableCameraMovement(true); 
	}

	public void updatePositionAndScale(){ 
		// Scales with the camera so the palette keeps the same share of the view; orthographic
		// size 5 gives scale 1.
		float yScale = Camera.main.orthographicSize/5f; 
		float paletteSize = paintPaletteActive ? _palettePaintMinWidth : _paletteEditorMinWidth; 
		float screenWidth = 10f * Screen.width / Screen.height; 
		// screenWidth is the view width in units at size 5. For example, a 3:4 screen gives 7.5,
		// which is under 12.2 for settings, so x shrinks to about 0.61.
		transform.localScale = new Vector3(yScale * (screenWidth < paletteSize + 0.2f ? screenWidth/(paletteSize + 0.2f) : 1), yScale, yScale); 
		transform.localPosition = new Vector3(0, -Camera.main.orthographicSize + yScale/2, transform.localPosition.z); 
	}

	void Update() {
		if(!changeWhenMouseUp){
			return;
		}
		if(Input.touchCount > 0){
			return;
		}
		if(Input.GetMouseButton(0)){
			return;
		}
		changeWhenMouseUp = false;
		paintPalette.gameObject.SetActive(paintPaletteActive);
		settingsPalette.gameObject.SetActive(!paintPaletteActive);
		MultiTouchButtonController.instance.checkPressing = paintPaletteActive;
		EditorController.instance.enableCameraMovement(!paintPaletteActive);
	}
	
	public void changePalette(){
		changeWhenMouseUp = true;
		// This is true when settings was showing, so the switch goes to paint.
		paintPaletteActive = settingsPalette.gameObject.activeSelf;
		paintPalette.gameObject.SetActive(false);
		settingsPalette.gameObject.SetActive(false);
		MultiTouchButtonController.instance.checkPressing = false;
		EditorController.instance.enableCameraMovement(false);
		savePanelController.activate(!paintPaletteActive);
		EditorController.instance.eventListener.SendMessage("changePalette", !paintPaletteActive);
		updatePositionAndScale();
		if(paintPaletteActive){
			EditorController.instance.changeToPaintZoom(false);
		}
		else{
			EditorController.instance.changeToPaintZoom(true);
		}
	}
}}
