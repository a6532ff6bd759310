/*
 * Builds a level from a text map: two digits for width, two digits for height, then one character
 * per cell, row by row. The text comes from a Resources asset, or from the editor's map when the
 * index is -1. Each character becomes a GameObject with a component under a new "map" parent. 'G'
 * cells are instead merged into rectangular Block objects. Loading needs an existing
 * GameController instance, and restart destroys the map and reloads it after an interstitial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapLoader : MonoBehaviour {
  public static MapLoader instance;
  
  /// <summary>
  /// Static so that PlayerCamera can read the loaded map size.
  /// </summary>
  public static int 	width;
  
  public static int 	height;
  public GameObject	mapGameObject;
  private float		_startTime;
  
  public float	gameTime	{ get { return Time.time - _startTime; } }
  
  /// <summary>
  /// Raw characters indexed [x, y], with y following row order in the text.
  /// </summary>
  public char[,]		map;
  /// <summary>
  /// Marks 'G' cells still waiting to be merged. createGrass clears each flag as it claims the
  /// cell.
  /// </summary>
  public bool[,]		borders;
  
  /// <summary>
  /// Three characters each map to switchB and three to Lock. createTile passes the character itself
  /// to init, where it selects a color.
  /// </summary>
  private Dictionary<char, EMapTile>	dicLoadMapTileConverter = new Dictionary<char, EMapTile> {
    {'0', EMapTile.nothing},
    {'S', EMapTile.solid},
    {'G', EMapTile.grass},
    {'H', EMapTile.hero},
    {'C', EMapTile.coin},
    {'B', EMapTile.brick},
    {'D', EMapTile.door},
    {'E', EMapTile.bettle},
    {'X', EMapTile.box},
    {'M', EMapTile.spring},
    {'N', EMapTile.cannon},
    {'F', EMapTile.bee},
    {'a', EMapTile.spike},
    {'b', EMapTile.spikeLeft},
    {'c', EMapTile.spikeTop},
    {'d', EMapTile.spikeRight},
    {'V', EMapTile.brickCoin},
    {'O', EMapTile.kong},
    {'W', EMapTile.walkBrick},
    {'T', EMapTile.turtle},
    {'L', EMapTile.switchB},
    {'K', EMapTile.Lock},
    {'e', EMapTile.switchB},
    {'f', EMapTile.Lock},
    {'g', EMapTile.switchB},
    {'h', EMapTile.Lock},
    {'Q', EMapTile.bird}
  };
  
  private void Awake() {
    instance = this;
    // The first load logs restarting as false. Later loads through restart2 use the default true.
    init(false);
  }
  
  private string getMapString() {
    if (Util.CURRENT_MAP == -1) {		// El mapa lo hemos editado antes
      return Util.EDITOR_MAP;
    }
    // El mapa ya exite, cargamos
    TextAsset textAsset = Resources.Load<TextAsset>("Maps/map" + Util.CURRENT_MAP);
    return textAsset.text;
  }
  
  private void init(bool restarting = true) {
    _startTime = Time.time;

    // For example, map 7 logs PlayLevel_007.
    string eventLogg = "PlayLevel_" + Util.CURRENT_MAP.ToString("000");
    Dictionary<string, string> parameters	= new Dictionary<string, string>();
    parameters.Add("restarting", restarting.ToString());
    Flurry.logEvent(eventLogg, parameters);

    mapGameObject	= new GameObject("map");
    mapGameObject.transform.parent	= this.transform;
    
    loadMap(getMapString());

    ZoomTutorial.loadMap(Util.CURRENT_MAP);

    if (Util.CURRENT_MAP != -1) {
      PlayerPrefs.SetInt("LAST_LEVEL_PLAYED", Util.CURRENT_MAP);
    }
    GameController.instance.restart();
  }

  public void restart() {
    StartCoroutine(restart2());
  }
  
  private IEnumerator restart2() {
    if (mapGameObject != null) {
      Destroy(mapGameObject);
    }
    // Yields between steps so the destroyed map is gone before the ad is shown and the new map is
    // built.
    yield return new WaitForEndOfFrame();
    Ads.showInterstitial();
    yield return new WaitForEndOfFrame();
    init();
  }

  private void loadMap(string mapData) {
    Debug.Log("MapData: " + mapData);
  
    // For example, "1208…" gives width 12 and height 8, with cell data starting at index 4. The
    // text must hold at least width·height more characters.
    width	= int.Parse (mapData.Substring(0, 2));
    height	= int.Parse(mapData.Substring(2, 2));
    mapData	= mapData.Substring(4);
    
    map		= new char[width, height];
    borders	= new bool[width, height];
    
    int k	= 0;
    // Each row is filled left to right, so k equals j·width + i.
    for (int j = 0; j < height; j++) {
      for(int i = 0; i < width; i++) {
        char mapTile		= mapData[k++];
        map[i, j]	= mapTile;
        // Grass cells are only flagged here; createGrass builds them afterwards as merged blocks.
        if (mapTile == 'G') {
          borders[i, j]	= true;
          continue;
        }
        createTile(i, j, getMapTile(mapTile), mapTile);
      }
    }
    
    // With no hero in the map, it tries up to 51 random interior cells looking for an empty '0'.
    // If none is found, the hero is still placed at the last cell tried.
    if (Hero.instance == null) {
      int x, y;
      int	cc = 0;
      bool found;
      do {
        x = Random.Range(1, width - 1);
        y = Random.Range(1, height - 1);
        found	= map[x, y] == '0';
      } while (!found && cc ++ < 50);
      createTile(x, y, EMapTile.hero, 'H');
    }
    
    createGrass();
  }
  
  /// <summary>
  /// Greedy rectangle merge that scans rows from the highest j down. Each flagged cell grows right
  /// while its neighbours are flagged, then grows downward while the whole width below is flagged.
  /// For example, flags at (2,5), (3,5), (2,4), (3,4) and (2,3) give a 2×2 block at (2,5), and
  /// later a 1×1 block at (2,3).
  /// </summary>
  private void createGrass() {
    for (int j = height - 1; j >= 0; j--) {
      for (int i = 0; i < width; i++) {
        if (!borders[i, j]) {
          continue;
        }
        int w		= 1;
        borders[i, j]	= false;
        for (int k = i + 1; k < width; k++) {
          if (borders[k, j]) {
            w++;
            borders[k, j]	= false;
          } else {
            break;
          }
        }
        int h		= 1;
        bool stop	= true;
        // The y > 0 test keeps y - 1 in range. stop turns false at the first unflagged cell in the
        // row below, which ends the growth.
        for (int y = j; y > 0 && stop; y--) {
          for (int x = i; x < i + w && stop; x++) {
            stop	= borders[x, y - 1];
          }
          if (stop) {
            h++;
            for (int x = i; x < i + w; x++) {
              borders[x, y - 1]	= false;
            }
          }
        }
        createGrassTiles(i, j, w, h);
      }
    }
  }
  
  /// <summary>
  /// (x, y) is the top row of the rectangle, which reaches h - 1 rows further down.
  /// </summary>
  private void createGrassTiles(int x, int y, int w, int h) {
    GameObject obj	= new GameObject("BLOCK");
    obj.transform.parent	= mapGameObject.transform;
    Block block	= obj.AddComponent<Block>();
    block.init(x, y, w, h);
  }
  
  /// <summary>
  /// An unknown character logs a warning and becomes nothing, which createTile skips.
  /// </summary>
  private EMapTile getMapTile(char savedChar) {
    EMapTile tile;
    if (dicLoadMapTileConverter.TryGetValue(savedChar, out tile)) {
      return tile;
    }
    Debug.LogWarning("No se encuentra: " + savedChar);
    return EMapTile.nothing;
  }
  
  private void setMapPosition(GameObject obj, int x, int y) {
    obj.transform.position = new Vector3(x, y, 0);
  }
  
  private void createTile(int x, int y, EMapTile type, char key) {
    if (type == EMapTile.nothing) {
      return;
    }
    // The component type comes from Data's table. The object is named after that type and placed
    // at the cell's integer coordinates.
    System.Type typeData	= Data.dicMapTileTypeOf[ type ];
    GameObject obj			= new GameObject(typeData.ToString());
    obj.transform.parent	= mapGameObject.transform;
    obj.transform.position	= new Vector3(x, y, 0);
    obj.AddComponent( typeData );
    // Only switches and locks receive the map character, which sets their color.
    if (type == EMapTile.switchB) {
      obj.GetComponent<Switch>().init(key);
    }
    if (type == EMapTile.Lock) {
      obj.GetComponent<Lock>().init(key);
    }
  }
  
  private void checkSpike() {
  }

  private void OnDestroy() {
    instance = null;
  }
}
