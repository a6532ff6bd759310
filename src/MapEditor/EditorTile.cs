/*
 * Each instance is one editable cell of the editor grid. Awake gives the cell a sprite renderer
 * and, when it has no collider, a collider plus a Button whose listener is this object and whose
 * message is "pressing". pressing paints the palette's selected type through updateSprite.
 * updateSprite keeps the diamond count and the single hero position on EditorController in step.
 * When a spike, switch or switch box is painted again on a new touch, it cycles spikes through
 * four rotations and switches and switch boxes through three variants. firstTouch is set after
 * each paint and cleared on mouse release, so a held press doesn't cycle on every call.
 */
using UnityEngine;
using System.Linq;

namespace MapEditor
{
public class EditorTile : MonoBehaviour
{
  public const char NOTHING = '0';
  public const char GRASS = 'G';
  public const char HERO = 'H';
  public const char COIN = 'C';
  public const char SPIKE = 'a';
  public const char SPIKE_LEFT = 'b';
  public const char SPIKE_TOP = 'c';
  public const char SPIKE_RIGHT = 'd';
  public const char BRICK = 'B';
  public const char BRICK_COIN = 'V';
  public const char DOOR = 'D';
  public const char BOX = 'X';
  public const char SPRING = 'M';
  public const char CANNON = 'N';
  public const char BRICK_WALL = 'W';
  public const char SWITCH = 'L';
  public const char SWITCH_BOX = 'K';
  public const char MOVING_PLAT = 'U';
  public const char MOVING_PLAT2 = 'P';
  public const char BETTLE = 'E';
  public const char BEE = 'F';
  public const char MONKEY = 'O';
  public const char TURTLE = 'T';
  public const char BIRD = 'Q';
  public const char SWITCH_2 = 'e';
  public const char SWITCH_BOX_2 = 'f';
  public const char SWITCH_3 = 'g';
  public const char SWITCH_BOX_3 = 'h';

  public char type;

  public SpriteRenderer spriteRenderer;

  private int posX;
  private int posY;

  private MEData _data;

  void Awake()
  {
    spriteRenderer = GetComponent<SpriteRenderer>();
    if (spriteRenderer == null)
    {
      spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
    }
    if (GetComponent<BoxCollider2D>() == null)
    {
      BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
      bc.size = Vector2.one;
      Button b = gameObject.AddComponent<Button>();
      b.listener = gameObject;
      b.message = "pressing";
      b.pressing = true;
    }
    // Every new tile starts empty.
    type = EditorController.instance.data.nothingType;
    gameObject.layer = 8;
    _data = EditorController.instance.data;
  }

  public void init()
  {
    GetComponent<Button>().onButtonDown = false;
  }

  bool firstTouch;

  void Update()
  {
    if (Input.GetMouseButtonUp(0))
      firstTouch = false;
  }

  public void updateSprite(char type)
  {
    // Clears the hero tile at any other position first, so painting a hero moves it instead of
    // adding another.
    if (type == HERO)
      paintPlayer();
    // Rotation resets here; checkSpine sets it again when a spike is painted over a spike.
    transform.eulerAngles = Vector3.zero;
    checkSpine(ref type);
    //Ajustamos los diams
    if (type == COIN || type == BRICK_COIN)
    {
      if (this.type != COIN && this.type != BRICK_COIN)
        EditorController.instance.numDiamonds++;
    }
    else if (this.type == COIN || this.type == BRICK_COIN)
      EditorController.instance.numDiamonds--;

    // On a new touch, painting SWITCH over a switch advances L to e to g and back to L. During the
    // same held touch it keeps the current variant.
    if (type == SWITCH)
    {
      if (firstTouch)
      {
        if (this.type == SWITCH || this.type == SWITCH_2 || this.type == SWITCH_3)
          type = this.type;
      }
      else if (this.type == SWITCH)
        type = SWITCH_2;
      else if (this.type == SWITCH_2)
        type = SWITCH_3;
      else if (this.type == SWITCH_3)
        type = SWITCH;
    }
    if (type == SWITCH_BOX)
    {
      if (firstTouch)
      {
        if (this.type == SWITCH_BOX || this.type == SWITCH_BOX_2 || this.type == SWITCH_BOX_3)
          type = this.type;
      }
      else if (this.type == SWITCH_BOX)
        type = SWITCH_BOX_2;
      else if (this.type == SWITCH_BOX_2)
        type = SWITCH_BOX_3;
      else if (this.type == SWITCH_BOX_3)
        type = SWITCH_BOX;
    }

    this.type = type;
    if (type == EditorController.instance.data.nothingType)
    {
      spriteRenderer.sprite = null;
    }
    else
    {
      // A type without a matching element keeps the previous sprite.
      Element elem = _data.elements.Find(x => x.type == type);
      if (elem != null)
      {
        spriteRenderer.sprite = elem.sprite;
      }
    }
    GetComponent<Button>().onButtonDown = false;
    // Later calls before mouse release then repeat the current variant instead of cycling.
    firstTouch = true;
  }

  /// <summary>
  /// Acts only when SPIKE is painted over a spike. On a new touch, a tile of type b painted with a
  /// becomes c and is turned 180 degrees.
  /// </summary>
  void checkSpine(ref char type)
  {
    if (type != SPIKE)
      return;
    if (this.type < SPIKE || this.type > SPIKE_RIGHT)
      return;

    Element elem = _data.elements.Find(x => x.type == SPIKE);
    spriteRenderer.sprite = elem.sprite;

    if (firstTouch)
    {
      type = this.type;
    }
    else
    {
      // Cycles a→b→c→d→a. this.type moves with it, so setSpineAngle turns the tile to the new type.
      type = (this.type == SPIKE_RIGHT) ? (this.type = SPIKE) : ++this.type;
    }
    setSpineAngle();
  }

  /// <summary>
  /// Rotates around Z by type: a 0, b 270, c 180, d 90 degrees, and any other type upright.
  /// </summary>
  public void setSpineAngle()
  {
    int a;
    switch (type)
    {
      case SPIKE_LEFT:
        a = 270;
        break;
      case SPIKE_TOP:
        a = 180;
        break;
      case SPIKE_RIGHT:
        a = 90;
        break;
      default:
        a = 0;
        break;
    }
    transform.eulerAngles = new Vector3(0, 0, a);
  }

  /// <summary>
  /// With no cached position, scans the whole grid for a hero, keeping the last one found. A hero
  /// found at another cell is cleared by painting nothingType, and this cell becomes the cached
  /// hero position.
  /// </summary>
  void paintPlayer()
  {
    if (EditorController.instance.lastPlaterX == -1)
    {
      GameObject[,] map = EditorController.instance.editorGenerateMap.map;
      for (int x = 0; x < map.GetLength(0); x++)
      {
        for (int y = 0; y < map.GetLength(1); y++)
        {
          EditorTile tile = map[x, y].GetComponent<EditorTile>();
          if (tile.type == HERO)
          {
            EditorController.instance.lastPlaterX = x;
            EditorController.instance.lastPlaterY = y;
          }
        }
      }
    }
    if (EditorController.instance.lastPlaterX != -1)
    {
      if (EditorController.instance.lastPlaterX != posX || EditorController.instance.lastPlaterY != posY)
      {
        EditorTile playerTile = EditorController.instance.editorGenerateMap.map[EditorController.instance.lastPlaterX, EditorController.instance.lastPlaterY].GetComponent<EditorTile>();
        // The cached cell may have been painted over since, so its type is checked before clearing
        // it.
        if (playerTile.type == HERO)
          playerTile.updateSprite(EditorController.instance.data.nothingType);
      }
    }
    EditorController.instance.lastPlaterX = posX;
    EditorController.instance.lastPlaterY = posY;
  }

  /// <summary>
  /// Uppercases only the first character; null or empty input comes back unchanged.
  /// </summary>
  public static string FirstCharToUpper(string input)
  {
    if (string.IsNullOrEmpty(input))
      return input;
    char f = input.First();
    return f.ToString().ToUpper() + input.Substring(1);
  }

  void pressing()
  {
    if (EditorController.instance.paletteController.paintPaletteActive)
    {
      updateSprite(PaintPalette.typeSelected);
    }
    else
      Debug.LogWarning("No Deberia entrar");
  }

  public void setPos(int x, int y)
  {
    posX = x;
    posY = y;
  }
}
}
