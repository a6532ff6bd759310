/*
 * Handles the settings palette: zoom buttons, the palette switch and resizing of the current map.
 * A map string starts with a two-digit width and height, followed by one char per tile, row after
 * row, so sizes run from 4 to 99. Resizing reads that string into the fields and writes a new
 * header. It then appends the tiles through a per-char function that pads or drops a column or
 * row, reloads the map and re-fits the zoom. Row 0 comes first in the string: incDown and decDown
 * work on it, while incTop and decTop work on the last row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MapEditor{
public class SettingsPalette : MonoBehaviour {
	private const float MAX_SIZE = 99f;
	private const float MIN_SIZE = 4f; 
	private delegate void ChangeMapFunc(char c); 
	private string mapTileInfo; 
	private int originalWidth, originalHeight; 
	private int width, height; 
	private int x, y; 
	private string generatedMap; 

	void Awake () {
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
	}

	private void clickChange(){ 
		transform.parent.GetComponent<PaletteController>().changePalette();
		EditorController.instance.savePanelController.enableAddButton(true);
	}
	
	private void adjustZoom(){
		StartCoroutine(adjustZoom2());
	}
	
	IEnumerator adjustZoom2(){
		// Waits for the end of the frame before making the change.
		yield return new WaitForEndOfFrame(); 
		EditorController.instance.adjustZoom(); 
	}
	
	private void zoomIn(){ 
		StartCoroutine(zoomIn2());
	}
	
	IEnumerator zoomIn2(){
		yield return new WaitForEndOfFrame(); 
		// Each step changes the view size by 10% and keeps it within the camera's zoom limits.
		Camera.main.orthographicSize /= 1.1f; 
		if(Camera.main.orthographicSize < EditorCameraScale.CAMERA_SCALE_MIN_ZOOM){ 
			Camera.main.orthographicSize = EditorCameraScale.CAMERA_SCALE_MIN_ZOOM;
		}
		EditorController.instance.editorCameraScale.updateZoomLimits(); 
		transform.parent.GetComponent<PaletteController>().updatePositionAndScale(); 
		EditorController.instance.scrollCamera.updateLimits();
	}
	
	private void zoomOut(){
		StartCoroutine(zoomOut2());
	}
	
	IEnumerator zoomOut2(){
		yield return new WaitForEndOfFrame();
		Camera.main.orthographicSize *= 1.1f; 
		if(Camera.main.orthographicSize > EditorController.instance.editorCameraScale.cameraScaleMaxZoom){ 
			Camera.main.orthographicSize = EditorController.instance.editorCameraScale.cameraScaleMaxZoom;
		}
		EditorController.instance.editorCameraScale.updateZoomLimits();
		transform.parent.GetComponent<PaletteController>().updatePositionAndScale();
		EditorController.instance.scrollCamera.updateLimits();
	}
	
	/// <summary>
	/// Checks the controller instance first, so nothing is set once it no longer exists.
	/// </summary>
	private void OnDestroy(){
		if(MultiTouchButtonController.instance){
			MultiTouchButtonController.instance.checkPressing = false; 
		}
	}

	/// <summary>
	/// Example: "0302abcdef" gives width 3, height 2 and tiles "abcdef"; with incX 1 the new header
	/// is "0402".
	/// </summary>
	private void generateBoundsMapTilesInfoSizeMap(int incX, int incY){ 
		mapTileInfo = EditorController.instance.editorGenerateMap.getCurrentMapString(); 
		originalWidth = width = int.Parse(mapTileInfo.Substring(0,2)); 
		originalHeight = height = int.Parse(mapTileInfo.Substring(2,2)); 
		mapTileInfo = mapTileInfo.Substring(4); 
		width += incX;
		height += incY; 
		generatedMap = width.ToString("00"); 
		generatedMap += height.ToString("00");
	}
	
	/// <summary>
	/// x and y track each char's column and row in the original map for func. The tile string is
	/// used up as the loop goes.
	/// </summary>
	private void changeMapBounds(ChangeMapFunc func) {
		x = 0; 
		y = 0;
		while(mapTileInfo.Length > 0){
			char c = mapTileInfo[0]; 
			func(c);
			x++; 
			if(x >= originalWidth){
				x = 0;
				y++;
			}
			mapTileInfo = mapTileInfo.Substring(1); 
		}
	}
	
	private string getNewLineString(){
		string result = string.Empty; 
		for(int i = 0; i < width; i++){ 
			result += EditorController.instance.data.nothingType;
		}
		return result;
	}

	private void incTop(){ 
		// The size is checked before the string is read, because 99 is the largest value the
		// two-digit header can hold.
		if(EditorController.instance.editorGenerateMap.height >= MAX_SIZE){ 
			return;
		}

		generateBoundsMapTilesInfoSizeMap(0, 1); 
		generatedMap += mapTileInfo; 
		// The new empty row goes at the end of the string, after the last row.
		generatedMap += getNewLineString();
		EditorController.instance.editorGenerateMap.loadMap(generatedMap); 
		adjustZoom(); 
		EditorController.instance.savePanelController.enableAddButton(true); 
	}
	
	private void incDown(){ 
		if(EditorController.instance.editorGenerateMap.height >= MAX_SIZE){ 
			return;
		}
		generateBoundsMapTilesInfoSizeMap(0, 1); 
		// Here the empty row goes before the first row.
		generatedMap += getNewLineString(); 
		generatedMap += mapTileInfo;
		EditorController.instance.editorGenerateMap.loadMap(generatedMap);
		adjustZoom();
		EditorController.instance.savePanelController.enableAddButton(true);
	}
	
	private void incLeft(){ 
		if(EditorController.instance.editorGenerateMap.width >= MAX_SIZE){ 
			return;
		}
		changeMapBoundsAndLoad(1, 0,  incLeftFunction);
	}
	
	private void incRight(){
		if(EditorController.instance.editorGenerateMap.width >= MAX_SIZE){ 
			return;
		}
		changeMapBoundsAndLoad(1, 0, incRightFunction);
	}

	private void decLeft(){ 
		if(EditorController.instance.editorGenerateMap.width <= MIN_SIZE){ 
			return;
		}
		changeMapBoundsAndLoad(-1, 0, decLeftFunction);
	}
	
	private void decRight(){ 
		if(EditorController.instance.editorGenerateMap.width <= MIN_SIZE){ 
			return;
		}
		changeMapBoundsAndLoad(-1, 0, decRightFunction);
	}
	
	private void decTop(){
		if(EditorController.instance.editorGenerateMap.height <= MIN_SIZE){ 
			return;
		}
		changeMapBoundsAndLoad(0, -1, decTopFunction);
	}
	
	private void decDown(){ 
		if(EditorController.instance.editorGenerateMap.height <= MIN_SIZE){ 
			return;
		}
		changeMapBoundsAndLoad(0, -1, decDownFunction);
	}
	
	private void changeMapBoundsAndLoad(int incX, int incY, ChangeMapFunc func){
		EditorController.instance.savePanelController.enableAddButton(true);
		generateBoundsMapTilesInfoSizeMap(incX, incY); 
		changeMapBounds(func); 
		EditorController.instance.editorGenerateMap.loadMap(generatedMap);
		adjustZoom(); 
	}
	
	/// <summary>
	/// Adds an empty tile before column 0 of each row, so "abc" becomes the empty char followed by
	/// "abc".
	/// </summary>
	private void incLeftFunction(char c){ 
		if(x == 0){ 
			generatedMap += EditorController.instance.data.nothingType;
		}
		generatedMap += c; 
	}
	
	private void incRightFunction(char c){
		generatedMap += c; 
		// Adds an empty tile after the last column of each row.
		if(x == originalWidth - 1){ 
			generatedMap += EditorController.instance.data.nothingType;
		}
	}
	
	/// <summary>
	/// Drops column 0. The functions below drop the last column, the last row or the first row in
	/// the same way.
	/// </summary>
	private void decLeftFunction(char c){
		if(x == 0){ 
			return;
		}
		generatedMap += c;
	}
	
	private void decRightFunction(char c){
		if(x == originalWidth - 1){ 
			return;
		}
		generatedMap += c;
	}
	
	private void decTopFunction(char c){ 
		if(y == originalHeight - 1){ 
			return;
		}
		generatedMap += c;
	}
	
	private void decDownFunction(char c){
		if(y == 0){ 
			return;
		}
		generatedMap += c;
	}
}}
