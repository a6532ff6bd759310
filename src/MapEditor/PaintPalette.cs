/*
 * Builds and runs the paint palette, a grid of sprite buttons for the rubber (the empty tile
 * type), each element MEData shows, and a Change button. Clicking a slot stores its type char in
 * the static typeSelected and highlights that slot while dimming the last one. build lays the
 * slots out in one row or two, as _2lines picks, and sizes the backgrounds to fit. clickChange
 * hands control to the parent PaletteController.
 */
using UnityEngine;

namespace MapEditor{
public class PaintPalette : MonoBehaviour {
	private const float BORDER_MARGIN = 0.1f;
	public static char typeSelected;
	public bool _2lines = true;
	public Sprite rubberSprite;
	public Sprite changeSprite;
	public GameObject[] elements;
	public string[] types;
	private Color transparentColor;
	private SpriteRenderer spriteSelected;
	public Transform background;
	public Transform backgroundBorders;
	private SpriteRenderer _lastSelected;
	private int _elementsPerLine;

	void Awake () {
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
		transparentColor = new Color(1f, 1f, 1f, 0.5f);
		// The rubber, selected at first, is slot 0 with two lines and slot 1 with one.
		int rubber = _2lines ? 0 : 1;
		for (int i = 0; i < elements.Length; i++){
			if (i != rubber)
				elements[i].GetComponent<SpriteRenderer>().color = transparentColor;
		}
		typeSelected = EditorController.instance.data.nothingType;
		spriteSelected = elements[rubber].GetComponent<SpriteRenderer>();
	}
	
	void Start () {
		transform.localPosition = new Vector3(0,0.5f,0);
	}
	
	public void build(){ 
		MEData data = FindObjectOfType<MEData>();
		foreach(GameObject element in elements){ 
			DestroyImmediate(element);
		}
		// Two slots more than the palette elements: one for the rubber and one for Change.
		elements = new GameObject[data.palleteElements.Count + 2];
		types = new string[elements.Length];
		// With two rows and 6 elements there are 8 slots, 4 per row; with one row the value
		// exceeds every slot index, so all slots fall on row 0.
		_elementsPerLine = _2lines ? elements.Length/2 : elements.Length + 2;
		createRubber(); 
		int i;
		if(_2lines){
			i = 0;
			foreach(Element e in data.palleteElements){
				// Row 0 holds the rubber and then elements up to slot _elementsPerLine - 1. The
				// next element skips slot _elementsPerLine, which Change takes at the start of row
				// 1. With 6 elements the elements fill slots 1 to 3 and 5 to 7.
				createGameObject(e, i <= _elementsPerLine - 2 ? i + 1 : i + 2);
				i++;
			}
		}
		else{
			i = 2;
			foreach(Element e in data.palleteElements){
				createGameObject(e, i);
				i++;
			}
		}
		createChange();
		i = 0;
		// A null slot is logged and skipped but still counted, so later slots keep their
		// positions.
		foreach(GameObject element in elements){ 
			if(element == null){
				i++;
				Debug.LogWarning("Error : " + i);
				continue;
			}
			int lineIndex = i < _elementsPerLine ? 0 : 1;
			int elementIndex = lineIndex == 0 ? i : i - _elementsPerLine;
			element.transform.parent = transform;
			Vector3 localPosition = Vector3.zero;
			// Centres the slots on x: two rows of 4 span -1.5 to 1.5, and one row of 8 slots (10
			// per line) spans -3.5 to 3.5.
			localPosition.x = elementIndex - _elementsPerLine/2f + (_2lines?0.5f:1.5f);
			localPosition.y = (_2lines ? 0.5f : 0f) - lineIndex;
			element.transform.localPosition = localPosition;
			++i;
		}
		adjustBackgrounds();
	}

	private void adjustBackgrounds(){
		if(_2lines){
			// Rounds up so an odd slot count fits the longer second row; for example, 7 slots give
			// 4.
			int wide = (elements.Length + 1) / 2;
			background.transform.localScale = new Vector3(wide, 2, 1);
			backgroundBorders.transform.localScale = new Vector3(wide + BORDER_MARGIN * 2, 2 + BORDER_MARGIN * 2, 1);
		}
		else{
			int wide = elements.Length;
			background.transform.localScale = new Vector3(wide, 1, 1);
			backgroundBorders.transform.localScale = new Vector3(wide + BORDER_MARGIN * 2, 1 + BORDER_MARGIN * 2, 1);
		}
	}
	
	private void createRubber(){
		GameObject gmObj = new GameObject("Rubber"); 
		SpriteRenderer sr = gmObj.AddComponent<SpriteRenderer>();
		sr.sprite = rubberSprite;
		addButton(gmObj, "clickPaletteElement", _2lines ? 0 : 1);
		elements[_2lines ? 0 : 1] = gmObj;
		// Falls back to searching the scene for MEData when no EditorController instance is set.
		types[_2lines ? 0 : 1] = EditorController.instance ? EditorController.instance.data.nothingType.ToString() : FindObjectOfType<MEData>().nothingType.ToString();
	}
	
	private void createChange(){
		GameObject gmObj = new GameObject("Change"); 
		SpriteRenderer sr = gmObj.AddComponent<SpriteRenderer>();
		sr.sprite = changeSprite;
		addButton(gmObj, "clickChange", -1);
		elements[_2lines ? _elementsPerLine : 0] = gmObj;
	}

	/// <summary>
	/// Each button messages this palette on press; only a non-negative arg passes the slot index.
	/// </summary>
	private void addButton(GameObject obj, string message, int arg) {
		Button script = obj.AddComponent<Button>();
		BoxCollider2D col2d = obj.AddComponent<BoxCollider2D>();
		col2d.size = Vector2.one;
		col2d.center = Vector2.zero; 
		obj.layer = 8; 
		script.listener = gameObject;
		script.message = message; 
		script.onButtonDown = true;
		if(arg >= 0){ 
			script.args = new int[] {arg};
		}
	}
	
	private void createGameObject(Element e, int index){ 
		GameObject gmObj = new GameObject(e.name + " (" + e.typeString + ")"); 
		SpriteRenderer sr = gmObj.AddComponent<SpriteRenderer>(); 
		sr.sprite = e.sprite; 
		addButton(gmObj, "clickPaletteElement", index); 
		elements[index] = gmObj; 
		types[index] = e.type.ToString(); 
	}
	
	private void clickPaletteElement(int index){ 
		typeSelected = types[index][0]; 
		if(spriteSelected){
			spriteSelected.color = transparentColor;
		}
		spriteSelected = elements[index].GetComponent<SpriteRenderer>();
		spriteSelected.color = Color.white; 
	}
	
	private void clickChange(){
		transform.parent.GetComponent<PaletteController>().changePalette(); 
	}
}}
