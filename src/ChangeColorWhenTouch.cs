/*
 * Tints a sprite while it is pressed. buttonDown saves the current colour and applies color. If
 * applyToChilds is set, it does this for every child SpriteRenderer instead. buttonUp writes the
 * saved colours back. _selected pairs the two calls, so a second down cannot overwrite the saved
 * colours with the tint.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangeColorWhenTouch : MonoBehaviour
{
	private bool _selected;
	
	public bool selected
	{
		get { return _selected; }
		set {
			_selected = value;
		}
	}
	
	private Color _normalColor;
	public bool applyToChilds;
	public List<Color> _childNormalColors;
	public Color color = Color.gray;
	
	void Awake()
	{
		
	}
	
	void Update ()
	{
		if (!_selected && GetComponent<AnimatedButton> () != null)
		{
			return;
		}
	}
	
	void buttonDown()
	{
		// A disabled component ignores presses, but buttonUp still restores a tint applied before
		// it was disabled.
		if (!enabled)
			return;
		if (_selected )
			return;
		
		if(applyToChilds) {
			_childNormalColors = new List<Color>();
			// The colours are stored in enumeration order. buttonUp restores them by index, so the
			// set and order of child renderers must not change between down and up.
			foreach(SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) {
				_childNormalColors.Add(r.color);
				r.color = color;
			}
		} else {
			_normalColor = GetComponent<SpriteRenderer>().color;
			GetComponent<SpriteRenderer>().color = color;
		}
		_selected = true;
	}
	
	void buttonUp()
	{
		// Only a press that buttonDown took has colours saved to restore.
		if (!_selected)
			return;
		if(applyToChilds) {
			int i =0 ;
			foreach(SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) {
				r.color = _childNormalColors.ElementAt(i);
				i++;
			}
		} else {
			GetComponent<SpriteRenderer>().color = _normalColor;
		}
		_selected = false;
	}
}
