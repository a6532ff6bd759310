/*
 * Manages the saved maps in PlayerPrefs. "MAPS" holds the ids separated by spaces with the
 * selected map first, "MAPNAME_" plus an id holds a map's name, and "MAP_" plus an id holds its
 * map string. Each id gets a SavedMap row under scroll, indexed in savedMapObject. The selected
 * map's row is hidden while its name sits in currentMapInputField. Selecting, adding or deleting a
 * map saves the current one first, then loads the next map into the editor and moves it to the
 * front of "MAPS". Several of these steps run as coroutines that wait for the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace MapEditor { 
[ExecuteInEditMode()]
public class SavePanelController : MonoBehaviour {
	public RectTransform scroll;
	public GameObject savedMapPrefab;
	public InputField currentMapInputField;
	private Text _currentMapText;
	public UnityEngine.UI.Button addButtonButton;
	public Image addButtonImage;
	private int _selectedMapId;
	private string[] _mapsIds;
	private Dictionary<string, SavedMap> savedMapObject;
	private bool notUpdateMainText = false;

	void Awake () {
		savedMapObject = new Dictionary<string, SavedMap>();
		_currentMapText = currentMapInputField.GetComponentInChildren<Text>();
	}

	void Start(){
		// ExecuteInEditMode runs Start in the editor as well, but maps are only loaded while
		// playing.
		if(!Application.isPlaying){
			return;
		}
		loadMapRows();
		if(_mapsIds == null || _mapsIds.Length <= 0){
			createNewMap(); 
		}
		else{
			_selectedMapId = int.Parse(_mapsIds[0]); 
			loadSelectedMap();
		}
		EditorController.instance.adjustZoom(); 
		_currentMapText.enabled = true;
	}

	private void loadMapRows() {
		string mapPlayerPrefs = PlayerPrefs.GetString("MAPS"); 
		_mapsIds = string.IsNullOrEmpty(mapPlayerPrefs) ? null : mapPlayerPrefs.Split(' ');
		if (_mapsIds != null){
			for (int i = 0; i < _mapsIds.Length; i++){
				initRow(_mapsIds[i], false);
			}
		}
		updatePanelsHeight();
	}

	private void updatePanelsHeight() {
		float dpi = Screen.dpi;
		float height = Screen.height / dpi;
		// Row height comes from the screen height in inches; for example, 5.33 inches gives 40.
		// The selected row is hidden, so one row fewer is counted.
		int realHeight = Mathf.RoundToInt(213.33333f / height);
		if (_mapsIds != null){
			scroll.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, realHeight * (_mapsIds.Length - 1));
		}
	}

	private void initRow(string id, bool atTop){ 
		string nameKey = "MAPNAME_" + id;
		GameObject savedmap = (GameObject)Instantiate(savedMapPrefab);
		savedmap.transform.SetParent(scroll, false); 
		savedmap.GetComponentInChildren<Text>().text = PlayerPrefs.GetString(nameKey); 
		if(atTop){
			savedmap.GetComponent<RectTransform>().SetAsFirstSibling();
		}
		SavedMap sm = savedmap.GetComponent<SavedMap>();
		sm.id = id;
		UnityEngine.UI.Button button = sm.GetComponentInChildren<UnityEngine.UI.Button>();
		// The lambda captures this row's id. A duplicate id makes Dictionary.Add throw.
		button.onClick.AddListener(() => {loadButton(id);});
		savedMapObject.Add(id, sm);
		updatePanelsHeight();
	}

	public void addButton(){ 
		savedMapObject[_selectedMapId.ToString()].gameObject.SetActive(true);
		save();
		createNewMap();
		EditorController.instance.adjustZoom();
		enableAddButton(false);
	}

	public void enableAddButton(bool enable){
		if(addButtonButton.enabled == enable){
			return;
		}
		addButtonButton.enabled = enable;
		Color color = Color.white;
		if(!enable){
			color.a = 0.5f;
		}
		addButtonImage.color = color;
	}
	
	private void createNewMap(){
		StartCoroutine(createNewMap2());
	}
	
	IEnumerator createNewMap2(){
		yield return new WaitForEndOfFrame();
		do{
			// Random.Range with ints excludes the upper bound, so ids run from 1 to 999, and a
			// draw is retried until it is unused.
			_selectedMapId = UnityEngine.Random.Range(1, 1000); 
		}
		while(_mapsIds != null && Array.FindIndex(_mapsIds, x => x == _selectedMapId.ToString()) >= 0);
		string maps = PlayerPrefs.GetString("MAPS"); 
		maps = _selectedMapId + (string.IsNullOrEmpty(maps)? string.Empty: " ") + maps; 
		PlayerPrefs.SetString("MAPS", maps); 
		_mapsIds = maps.Split(' ');
		string mapName = "MAPNAME_" + _selectedMapId; 
		string time = Util.getTime(); 
		PlayerPrefs.SetString(mapName, time); 
		initRow(_selectedMapId.ToString(), true); 
		loadSelectedMap(); 
		// loadSelectedMap has just set notUpdateMainText, so this call only clears the flag.
		mainTextChanged();
		_currentMapText.enabled = false; 
		currentMapInputField.text = time; 
		_currentMapText.enabled = true;
		EditorController.instance.numDiamonds = 0;
		EditorController.instance.adjustZoom();
	}
	
	private void loadSelectedMap(){
		// Keeps the next mainTextChanged call from writing the name back while the field is filled
		// here.
		notUpdateMainText = true; 
		_currentMapText.enabled = false; 
		currentMapInputField.text = PlayerPrefs.GetString("MAPNAME_" + _selectedMapId); 
		_currentMapText.enabled = true;
		savedMapObject[_selectedMapId.ToString()].gameObject.SetActive(false); 
		string map = PlayerPrefs.GetString("MAP_" + _selectedMapId);
		
		if(string.IsNullOrEmpty(map)){
			// A map with no saved string starts as an empty 20 by 15 map.
			EditorController.instance.editorGenerateMap.createEmptyMap(20, 15); 
		}
		else{
			EditorController.instance.editorGenerateMap.loadMap(map); 
		}
		enableAddButton(true); 
		sendSelectedMapToTop(); 
	}
	
	private void sendSelectedMapToTop() {
		string[] newMaps = new string[_mapsIds.Length];
		// Example: with ids 5 9 3 and 3 selected, point is 2 and the result is "3 5 9"; with 9
		// selected it is "9 5 3".
		int point = Array.FindIndex(_mapsIds, x => x == _selectedMapId.ToString());
		for(int i = 0; i < point; i++){ 
			newMaps[i + 1] = _mapsIds[i];
		}
		for(int i = point + 1; i < newMaps.Length; i++){
			newMaps[i] = _mapsIds[i];
		}
		newMaps[0] = _selectedMapId.ToString(); 
		string result = string.Empty;
		for(int i = 0; i < newMaps.Length; i++){
			result += newMaps[i]; 
			if(i != newMaps.Length - 1){
				result += " ";
			}
		}
		_mapsIds = newMaps;
		PlayerPrefs.SetString("MAPS", result);
	}
	
	public string save(){
		// -1 means no map is selected, as set by binButton2 while deleting.
		if(_selectedMapId==-1){
			return null; 
		}
		string map = EditorController.instance.editorGenerateMap.getCurrentMapString(); 
		PlayerPrefs.SetString("MAP_" + _selectedMapId, map); 
		return map;
	}
	
	private void loadButton(string id){ 
		StartCoroutine(loadButton2(id));
	}
	
	IEnumerator loadButton2(string id){
		yield return new WaitForEndOfFrame(); 
		save();
		if(_selectedMapId != -1){
			savedMapObject[_selectedMapId.ToString()].gameObject.SetActive(true); 
		}
		SavedMap savedMap = savedMapObject[id];
		savedMap.GetComponent<RectTransform>().SetAsFirstSibling();
		_selectedMapId = int.Parse(id); 
		loadSelectedMap(); 
		EditorController.instance.adjustZoom();
	}
	
	public void mainTextChanged(){
		if(!notUpdateMainText){
			savedMapObject[_selectedMapId.ToString()].text.text = currentMapInputField.text; 
			PlayerPrefs.SetString("MAPNAME_" + _selectedMapId, currentMapInputField.text);
		}
		notUpdateMainText = false; 
	}
	
	public void activate(bool activate){
		gameObject.SetActive(activate); 
	}

	public void binButton(){
		// The last remaining map cannot be deleted.
		if(_mapsIds.Length <= 1){
			return;
		}
		StartCoroutine(binButton2());
	}

	IEnumerator binButton2(){ 
		// loadSelectedMap moves the selected map first, so this id and _selectedMapId name the
		// same map.
		string deleteMapId = _mapsIds[0];
		string[] newMaps = new string[_mapsIds.Length - 1]; 
		Array.Copy(_mapsIds, 1, newMaps, 0, newMaps.Length); 
		_mapsIds = newMaps;
		string result = string.Empty;
		int i = 0;
		while(i < newMaps.Length){ 
			result += newMaps[i];
			if(i != newMaps.Length - 1){
				result += " ";
			}
			i++;
		}
		PlayerPrefs.DeleteKey("MAP_" + _selectedMapId); 
		PlayerPrefs.DeleteKey("MAPNAME_" + _selectedMapId);
		PlayerPrefs.SetString("MAPS", result);
		// With -1, loadButton2 skips saving and re-showing the deleted map's row before it loads
		// the next map.
		_selectedMapId = -1; 
		yield return StartCoroutine(loadButton2(_mapsIds[0])); 
		Destroy(savedMapObject[deleteMapId].gameObject); 
		savedMapObject.Remove(deleteMapId); 
		updatePanelsHeight();
	}

}}
