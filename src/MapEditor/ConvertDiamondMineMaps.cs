/*
 * An edit-mode tool that runs when the convert flag is ticked in the Inspector. It reads map1 to
 * map48 from Resources/Maps, strips each map's one-cell border and writes the result under the
 * same name to Resources/Maps2. Each map string starts with a two-digit width and a two-digit
 * height, and the output keeps that header reduced by 2. Conversion stops at the first missing
 * file, and the maps converted before it stay written.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace MapEditor
{
[ExecuteInEditMode]
public class ConvertDiamondMineMaps : MonoBehaviour
{
  public int numMap;

  public bool convert;

  static Dictionary<string, int> bi;
  void Start()
  {
  }

  void Update()
  {
    if (Application.isPlaying)
      return;
    checkLoadMap();
  }

  void checkLoadMap()
  {
    if (!convert)
      return;
    // Cleared first, so one tick of the flag converts once rather than on every editor Update.
    convert = false;
    for (int i = 1; i <= 48; i++)
    {
      numMap = i;
      string filePath = Application.dataPath + "/Resources/Maps/map" + numMap + ".txt";

      string data = string.Empty;
      if (File.Exists(filePath))
      {
        data = File.ReadAllText(filePath);
      }
      else
      {
        Debug.Log("No existe el mapa");
        return;
      }

      loadMapString(data);
    }
  }

  public void loadMapString(string data)
  {
    Debug.Log("Converting: " + data);
    // The header counts the border, so a header "1210" gives an inner map 10 wide and 8 tall.
    int width = int.Parse(data.Substring(0, 2)) - 2;
    int height = int.Parse(data.Substring(2, 2)) - 2;

    //cortarMapa
    string mapData = data.Substring(4);

    string mapUpperCasesString = width.ToString("00") + (height.ToString("00"));

    int numChar = 0;
    for (int h = 0; h < height + 2; h++)
    {
      for (int w = 0; w < width + 2; w++)
      {
        // Border cells only advance numChar without being copied. For width 10 each row holds 12
        // characters, and only columns 1 to 10 are kept.
        if (w == 0 || w == width + 1 || h == 0 || h == height + 1)
        {
          numChar++;
        }
        else
        {
          mapUpperCasesString += mapData[numChar++];
        }
      }
    }

    Debug.Log("MAP: " + mapUpperCasesString);

    saveMap(mapUpperCasesString, numMap);
  }

  void saveMap(string data, int numMap)
  {
    string filePath = Application.dataPath + "/Resources/Maps2/map" + numMap + ".txt";

    File.WriteAllText(filePath, data);
  }

  string convertString(string s)
  {
    switch (s)
    {
      case "0":
        return "0";
      case "1":
        return "2";
      case "2":
        return "1";
      case "3":
        return "6";
      case "4":
        return "A";
      case "0&1":
        return "5";
      case "0&2":
        return "3";
      case "0&3":
        return "4";
      case "0&4":
        return "8";
      case "0&5":
        return "7";
      case "0&6":
        return "9";
      case "0&8":
        return "C";
      case "0&10":
        return "B";
      case "0&11":
        return "D";
      case "0&12":
        return "E";
      default:
        return "?" + s + "?";
    }
  }
}
}
