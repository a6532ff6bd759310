/*
 * Holds the map editor's tile elements, colors and the char for an empty tile, kept as the first
 * char of nothingTypeString; palleteElements returns a new list without the hidden elements.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MapEditor{
public class MEData : MonoBehaviour {
	public string nothingTypeString;
	public List<Element> elements;
	public Color backgroundColor;
	public Color bordersColor;
	
	public char nothingType{
		get {
			return nothingTypeString[0];
		}
		set {
			nothingTypeString = value.ToString();
		}
	}
	public List<Element> palleteElements{ 
		get{
			return elements.FindAll(x => !x.hideInPallete);
		}
	}
}}
