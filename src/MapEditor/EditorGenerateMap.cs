/*
 * Builds the editor grid as one child GameObject per cell, held in map[x, y], with cell (x, y)
 * placed at world position (x, y). loadMap parses a map string made of a two-digit width, a
 * two-digit height and one type character per cell, row by row from h = 0. It sets each tile's
 * type and sprite from MEData and updates the diamond count and hero position on EditorController.
 * getCurrentMapString writes the grid back in the same format.
 */
using System.IO;
using UnityEngine;

namespace MapEditor
{
  public class EditorGenerateMap : MonoBehaviour
  {
    public int width;
    public int height;
    public int currentMap;
    public GameObject[,] map;
    public Transform background;
    public Transform backgroundBorders;

    /// <summary>
    /// Replaces any existing grid with width × height tiles. Each tile's EditorTile Awake adds its
    /// renderer, collider and Button and sets the tile to MEData's nothingType.
    /// </summary>
    public void createEmptyMap(int width, int height)
    {
      this.width = width;
      this.height = height;
      // Old cells are destroyed immediately so they no longer appear among the children that
      // getCurrentMapString reads.
      destroyPreviousMap();
      createMapGameObjects();
      EditorController.instance.lastPlaterX = -1;
      EditorController.instance.lastPlaterY = -1;
      for (int y = 0; y < map.GetLength(1); y++)
      {
        for (int x = 0; x < map.GetLength(0); x++)
        {
          setTilePosition(map[x, y], x, y);
          EditorTile et = map[x, y].AddComponent<EditorTile>();
          et.setPos(x, y);
        }
      }

      // Cells sit at integer positions, so the background is centred at width / 2 - 0.5, which is
      // 4.5 for width 10; the border quad is 0.2 larger.
      background.transform.localScale = new Vector3(width, height, 1);
      backgroundBorders.transform.localScale = new Vector3(width + 0.2f, height + 0.2f, 1);
      background.transform.localPosition = new Vector3(width / 2f - 0.5f, height / 2f - 0.5f, background.transform.localPosition.z);
      backgroundBorders.transform.localPosition = new Vector3(width / 2f - 0.5f, height / 2f - 0.5f, backgroundBorders.transform.localPosition.z);
    }

    public void loadMap(string data)
    {
      int numDiamonds = 0;
      int width = int.Parse(data.Substring(0, 2));
      int height = int.Parse(data.Substring(2, 2));

      string mapData = data.Substring(4);

      createEmptyMap(width, height);
      EditorController.instance.lastPlaterX = -1;
      EditorController.instance.lastPlaterY = -1;
      int index = 0;
      for (int h = 0; h < height; h++)
      {
        for (int w = 0; w < width; w++)
        {
          // index walks mapData in the same row-major order the cells were created in.
          char actual = mapData[index];
          EditorTile editorTile = map[w, h].GetComponent<EditorTile>();
          editorTile.type = actual;
          // Empty cells clear the sprite and skip the hero and diamond checks.
          if (actual == EditorController.instance.data.nothingType)
          {
            map[w, h].GetComponent<SpriteRenderer>().sprite = null;
            index++;
            continue;
          }
          if (actual == EditorTile.HERO)
          {
            EditorController.instance.lastPlaterX = w;
            EditorController.instance.lastPlaterY = h;
          }
          if (actual == EditorTile.COIN || actual == EditorTile.BRICK_COIN)
            numDiamonds++;
          editorTile.init();
          Element element = EditorController.instance.data.elements.Find(x => x.type == editorTile.type);
          // When no element matches, a symbol from SPIKE to SPIKE_RIGHT borrows the SPIKE sprite
          // and is rotated by setSpineAngle. Any other symbol keeps its type but gets no sprite.
          if (element == null)
          {
            if (editorTile.type >= EditorTile.SPIKE && editorTile.type <= EditorTile.SPIKE_RIGHT)
            {
              element = EditorController.instance.data.elements.Find(x => x.type == EditorTile.SPIKE);
              editorTile.setSpineAngle();
            }
            else
            {
              Debug.LogWarning("No se reconoce el simbolo '" + actual + "'");
              index++;
              continue;
            }
          }
          map[w, h].GetComponent<SpriteRenderer>().sprite = element.sprite;
          index++;
        }
      }

      EditorController.instance.numDiamonds = numDiamonds;
    }

    void destroyPreviousMap()
    {
      // The result includes this object's own Transform, which must survive.
      Transform[] ts = GetComponentsInChildren<Transform>();
      foreach (Transform t in ts)
      {
        if (t != null && t != transform)
        {
          DestroyImmediate(t.gameObject);
        }
      }
    }

    void createMapGameObjects()
    {
      map = new GameObject[width, height];
      for (int h = 0; h < height; h++)
      {
        for (int w = 0; w < width; w++)
        {
          map[w, h] = new GameObject(w.ToString("00") + " - " + h.ToString("00"));
          map[w, h].transform.parent = transform;
        }
      }
    }

    void setTilePosition(GameObject obj, int x, int y)
    {
      obj.transform.position = new Vector3(x, y, 0);
    }

    public string getCurrentMapString()
    {
      // The header holds two digits each, so sizes must stay below 100 for loadMap to read them
      // back.
      string mapString = width.ToString("00") + height.ToString("00");
      // Children come back in creation order, rows from h = 0 with x increasing, which matches the
      // order loadMap reads.
      EditorTile[] ts = transform.GetComponentsInChildren<EditorTile>();
      foreach (EditorTile et in ts)
      {
        mapString += et.type;
      }

      return mapString;
    }

    void saveMapInFile(string mapData)
    {
      // Overwrites Resources/Maps/map{currentMap}.txt and logs the old content first if the file
      // exists.
      string filePath = Application.dataPath + "/Resources/Maps/map" + currentMap + ".txt";
      if (File.Exists(filePath))
      {
        string fileContent = File.ReadAllText(filePath);
        Debug.Log("Deleting Map" + currentMap + ": " + fileContent);
      }
      Debug.Log("  Saving Map" + currentMap + ": " + mapData);
      StreamWriter sw = File.CreateText(filePath);
      sw.Write(mapData);
      sw.Close();
    }
  }
}
