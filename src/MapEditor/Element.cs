/*
 * A palette entry that pairs a sprite with its map type character, stored as the first character
 * of typeString.
 */
using UnityEngine;
using System;

namespace MapEditor
{
[Serializable]
public class Element
{
  public string name;
  public Sprite sprite;
  public string typeString;

  public char type
  {
    get
    {
      return typeString[0];
    }
    set
    {
      typeString = value.ToString();
    }
  }
  public bool hideInPallete;
}
}
