/*
 * Drives the map editor scene end to end through a Session, using taps on named objects and
 * scripted commands such as down, move, up, wait, click, type, back and pause. Each test then
 * checks the tile grid, the camera, the loaded level and PlayerPrefs. Saved state lives under MAPS
 * (a space-separated list of map ids with the current one first), MAP_ plus an id for the map
 * string, MAPNAME_ plus an id for its name, and EDITOR_HELP for the help screen. A map string
 * starts with width and height as two digits each, then one character per cell at index 4 + y ×
 * width + x. The helpers read EditorController.instance on every use, so they follow whichever
 * editor is loaded after a level change.
 */
using System.IO;
using System.Linq;
using MapEditor;

using UnityEngine;
using Xunit;

/// <summary>
/// Each test owns its Session through using, so the session's cleanup runs even when an assertion
/// fails.
/// </summary>
public class EditorTests
{
    static EditorController Editor => EditorController.instance;
    static EditorGenerateMap Map => Editor.editorGenerateMap;
    static char Tile(int x, int y) => Map.map[x, y].GetComponent<EditorTile>().type;
    /// <summary>
    /// Index 0 is the map being edited: adding a map puts the new id first, and selecting a map
    /// moves it to the front.
    /// </summary>
    static string[] Maps => PlayerPrefs.GetString("MAPS").Split(' ');

    /// <summary>Opens the editor from the menu, with the help screen already dismissed for good.</summary>
    static Session Open(bool help = false)
    {
        // Unless help is wanted, the setup callback stores EDITOR_HELP = 1, the same value the
        // dontShowAgain toggle saves, so the help screen stays closed.
        var s = new Session("Menu", _ => { if (!help) PlayerPrefs.SetInt("EDITOR_HELP", 1); });
        s.Tap(s.Find("EditorButton"));
        s.Wait(0.2f);
        return s;
    }

    static void Paint(Session s, char type, params (int x, int y)[] cells)
    {
        // Palette buttons are found by a name ending in "(type)", so 'G' matches "tile G (G)". The
        // eraser '0' is named "Rubber". Single throws unless exactly one object matches.
        s.Tap(Host.Find(o => o.name.EndsWith("(" + type + ")") || type == '0' && o.name == "Rubber").Single());
        // Each tap paints one cell. Tapping a cell again is how the tests step a tile through its
        // turns or variants.
        foreach (var (x, y) in cells) s.Tap(Map.map[x, y]);
    }

    static void ToPaintPalette(Session s)
    {
        // The clickChange button swaps the settings palette for the paint palette. The assertion
        // stops later Paint calls from tapping into the wrong palette.
        s.Tap(s.Find("clickChange"));
        s.Wait(0.1f);
        Assert.True(Editor.paletteController.paintPaletteActive);
    }

    [Fact]
    public void FirstVisitMakesA20By15MapLaterVisitsOpenTheLastAndTheHelpShowsUntilDismissedForGood()
    {
        using var s = Open(help: true);
        Assert.Equal((20, 15), (Map.width, Map.height));
        Assert.Single(Maps);
        Assert.NotNull(s.Find("EditorHelp"));
        s.Tap(s.Find("close"));
        Assert.Null(s.Find("EditorHelp"));
        // Closing without ticking the toggle stores nothing, so the help returns on the next
        // visit.
        Assert.False(PlayerPrefs.HasKey("EDITOR_HELP"));

        s.Run("click back", "wait 0.1");
        s.Tap(s.Find("EditorButton"));
        s.Wait(0.2f);
        Assert.Single(Maps);
        Assert.NotNull(s.Find("EditorHelp"));
        // With the help open, the back key only closes the help; the level stays "editor".
        s.Run("back");
        Assert.Null(s.Find("EditorHelp"));
        Assert.Equal("editor", Host.loadedLevel);

        s.Run("click back", "wait 0.1");
        s.Tap(s.Find("EditorButton"));
        s.Wait(0.2f);
        s.Tap(s.Find("dontShowAgain"));
        Assert.True(s.Find("toggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
        s.Tap(s.Find("close"));
        Assert.Equal(1, PlayerPrefs.GetInt("EDITOR_HELP"));
        s.Run("click back", "wait 0.1");
        s.Tap(s.Find("EditorButton"));
        s.Wait(0.2f);
        Assert.Null(s.Find("EditorHelp"));
    }

    [Fact]
    public void PaintingWithThePaletteKeepsOneHeroTurnsSpikesCyclesColoursAndCountsDiamonds()
    {
        using var s = Open();
        ToPaintPalette(s);
        Paint(s, 'C', (1, 1), (2, 1));
        Paint(s, 'V', (3, 1));
        // Two C tiles and one V tile give 3. Erasing one of the C tiles at (2,1) leaves 2.
        Assert.Equal("3 x", s.Find("diamonds").GetComponent<UnityEngine.UI.Text>().text);
        Paint(s, '0', (2, 1));
        Assert.Equal('0', Tile(2, 1));
        Assert.Equal(2, Editor.numDiamonds);
        Paint(s, 'H', (5, 5), (6, 6));
        // Painting a second hero clears the first, so only one H remains.
        Assert.Equal('0', Tile(5, 5));
        Assert.Equal('H', Tile(6, 6));
        Paint(s, 'a', (7, 7), (7, 7), (7, 7));
        // The first tap paints a and each further tap turns the tile 90 degrees (a, b, c), so
        // after three taps it reads c at 180 degrees.
        Assert.Equal('c', Tile(7, 7));
        Assert.Equal(180, Map.map[7, 7].transform.eulerAngles.z);
        // A drag paints each tile it crosses on one frame: d turns back to a, at 0 degrees.
        Paint(s, 'a', (7, 7));
        Vector3 from = s.Screen(Map.map[7, 7]), to = s.Screen(Map.map[8, 7]);
        // Starting from d, the test expects exactly one more turn in the whole drag; two turns
        // would give b. This holds even though the down and the first move both report the finger
        // on (7,7).
        s.Run($"down 1 {from.x:0} {from.y:0}", $"move 1 {from.x:0} {from.y:0}", $"move 1 {to.x:0} {to.y:0}", "up 1");
        Assert.Equal('a', Tile(7, 7));
        Assert.Equal(0, Map.map[7, 7].transform.eulerAngles.z);
        Paint(s, 'L', (8, 8), (8, 8));
        Assert.Equal('e', Tile(8, 8));
        Paint(s, 'K', (9, 9), (9, 9), (9, 9), (9, 9));
        Assert.Equal('K', Tile(9, 9));
        // The map is 20 by 15, so its string starts "2015".
        Assert.StartsWith("2015", Map.getCurrentMapString());
    }

    [Fact]
    public void ACopyOfTheEditorTouchControllersRemovesItselfAndTheFirstOnesKeepWorking()
    {
        using var s = Open();
        // A second pair of editor touch controllers is created. The test expects painting to keep
        // working afterwards, which is only possible if the copy steps aside.
        new GameObject("copy", typeof(MapEditor.TouchController), typeof(MapEditor.MultiTouchButtonController));
        s.Wait(0.1f);
        ToPaintPalette(s);
        Paint(s, 'G', (1, 1));
        Assert.Equal('G', Tile(1, 1));
    }

    [Fact]
    public void SettingsResizeEachSideWithin4And99ZoomAndSwapPalettes()
    {
        using var s = Open();
        Assert.False(Editor.paletteController.paintPaletteActive);
        s.Tap(s.Find("incTop"));
        s.Tap(s.Find("incLeft"));
        // incTop and incLeft each add one line, taking 20x15 to 21x16.
        Assert.Equal((21, 16), (Map.width, Map.height));
        ToPaintPalette(s);
        Paint(s, 'G', (0, 1));
        s.Tap(s.Find("Change"));
        s.Wait(0.1f);
        s.Tap(s.Find("decDown"));
        // decDown drops a row, so the G painted at (0,1) moves down to (0,0). incDown below shifts
        // it back to (0,1).
        Assert.Equal('G', Tile(0, 0));
        s.Tap(s.Find("incRight"));
        s.Tap(s.Find("incDown"));
        Assert.Equal((22, 16), (Map.width, Map.height));
        Assert.Equal('G', Tile(0, 1));
        s.Tap(s.Find("decLeft"));
        // decLeft drops column 0, so (0,1) now holds the former column 1, which is empty.
        Assert.Equal('0', Tile(0, 1));
        for (int i = 0; i < 20; i++) s.Tap(s.Find("decRight"));
        // The width goes from 22 to 21 after decLeft. Twenty decRight taps would reach 1, but the
        // width stops at 4.
        Assert.Equal(4, Map.width);
        float size = Camera.main.orthographicSize;
        s.Tap(s.Find("zoomOut"));
        // zoomOut does nothing at the starting size, which is the outer limit. adjustZoom later
        // restores that size to three decimals.
        Assert.Equal(size, Camera.main.orthographicSize);
        s.Tap(s.Find("zoomIn"));
        Assert.True(Camera.main.orthographicSize < size);
        s.Tap(s.Find("adjustZoom"));
        Assert.Equal(size, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void TheCameraFollowsAOneFingerDragAndAPinch()
    {
        using var s = Open();
        for (int i = 0; i < 8; i++) s.Tap(s.Find("zoomIn"));
        Vector3 cam = Camera.main.transform.position;
        s.Run("down 1 960 600", "move 1 1160 500", "move 1 1360 400", "wait 0.2");
        // The finger moves +400 px in x and -200 px in y. The camera moves the other way: left by
        // more than a unit and up by more than half a unit.
        Assert.True(Camera.main.transform.position.x < cam.x - 1);
        Assert.True(Camera.main.transform.position.y > cam.y + 0.5f);
        s.Run("up 1", "wait 1");
        float size = Camera.main.orthographicSize;
        s.Run("down 1 800 600", "down 2 1100 600", "move 1 900 600", "move 2 1000 600", "up 1", "up 2");
        // The two fingers start 300 px apart and end 100 px apart. Pinching them together makes
        // the orthographic size grow.
        Assert.True(Camera.main.orthographicSize > size);
    }

    [Fact]
    public void SavedMapsAreAddedRenamedSelectedDeletedAndSavedEvery5SecondsAndOnPause()
    {
        using var s = Open();
        string first = Maps[0];
        ToPaintPalette(s);
        Paint(s, 'G', (0, 0));
        s.Wait(5);
        // Five seconds of waiting trigger an autosave. Cell (0,0) sits at index 4.
        Assert.Equal('G', PlayerPrefs.GetString("MAP_" + first)[4]);
        Paint(s, 'C', (1, 0));
        s.Run("pause");
        // Pausing saves at once. Cell (1,0) sits at index 5.
        Assert.Equal('C', PlayerPrefs.GetString("MAP_" + first)[5]);
        s.Run("resume");
        s.Tap(s.Find("Change"));
        s.Wait(0.1f);

        s.Run("click add", "wait 0.1");
        Assert.Equal(2, Maps.Length);
        string second = Maps[0];
        Assert.NotEqual(first, second);
        // Adding a map opens it blank.
        Assert.Equal('0', Tile(0, 0));
        s.Run("type mapName Second map");
        Assert.Equal("Second map", PlayerPrefs.GetString("MAPNAME_" + second));
        // The map list shows each map by its saved name. Clicking the first map's name reopens it
        // and moves it back to the front.
        s.Run("click " + PlayerPrefs.GetString("MAPNAME_" + first), "wait 0.1");
        Assert.Equal(new[] { first, second }, Maps);
        Assert.Equal('G', Tile(0, 0));
        Assert.Equal("Second map", PlayerPrefs.GetString("MAPNAME_" + second));

        s.Run("click bin", "wait 0.1");
        Assert.Equal(new[] { second }, Maps);
        Assert.False(PlayerPrefs.HasKey("MAP_" + first));
        // The bin deletes the current map and its MAP_ key. The remaining map opens, and its name
        // fills the field.
        Assert.Equal("Second map", s.Find("mapName").GetComponent<UnityEngine.UI.InputField>().text);
        s.Run("click bin", "wait 0.1");
        // A second bin tap leaves the last map in place.
        Assert.Equal(new[] { second }, Maps);
    }

    [Fact]
    public void PlayRunsTheEditedMapAndItsDoorReturnsToTheEditor()
    {
        using var s = Open();
        ToPaintPalette(s);
        Paint(s, 'G', (1, 0), (2, 0), (3, 0), (4, 0));
        Paint(s, 'H', (1, 1));
        Paint(s, 'C', (2, 1));
        Paint(s, 'D', (3, 1));
        s.Tap(s.Find("Change"));
        s.Wait(0.1f);
        // The map string is saved before play so it can be compared when play returns to the
        // editor.
        string map = Map.getCurrentMapString();
        s.Run("click play", "wait 0.1");
        Assert.Equal("game", Host.loadedLevel);
        Assert.Equal(new Vector2(1, 0.95f), (Vector2)s.Hero.transform.position);
        // The finger is held 100 px right of the touch pad's centre for four seconds. This walks
        // the hero from (1,1) over the C at (2,1) to the D at (3,1), and the finished level
        // returns to the editor.
        s.Run($"down 1 {GameController.instance.touchPad.centerX + 100} {GameController.instance.touchPad.centerY}", "wait 4", "up 1");
        Assert.Equal("editor", Host.loadedLevel);
        Assert.Contains("FinishLevel_-001", s.Out);
        s.Wait(0.2f);
        Assert.Equal(map, Map.getCurrentMapString());
    }

    [Fact]
    public void TheBackKeyAndTheBackButtonSaveAndReturnToTheMenu()
    {
        using var s = Open();
        ToPaintPalette(s);
        Paint(s, 'X', (4, 4));
        s.Tap(s.Find("Change"));
        s.Wait(0.1f);
        s.Run("back", "wait 0.1");
        Assert.Equal("menu", Host.loadedLevel);
        // Cell (4,4) in a 20-wide map sits at index 4 + 4 × 20 + 4 = 88.
        Assert.Equal('X', PlayerPrefs.GetString("MAP_" + Maps[0])[4 + 4 * 20 + 4]);
        s.Tap(s.Find("EditorButton"));
        s.Wait(0.2f);
        Assert.Equal('X', Tile(4, 4));
        s.Run("click back");
        Assert.Equal("menu", Host.loadedLevel);
    }

    [Fact]
    public void TheSavePanelSlidesOutAndInAndItsSizesFollowTheScreen()
    {
        using var s = Open();
        var panel = (RectTransform)s.Find("SavePanel").transform;
        // These sizes are at the stub's default 1920x1080 screen.
        Assert.Equal(213, panel.rect.width);
        Assert.Equal(130, ((RectTransform)s.Find("top").transform).rect.height);
        Assert.Equal(350, ((RectTransform)s.Find("down").transform).rect.height);
        s.Tap(s.Find("showHide"));
        s.Wait(0.6f);
        // After 0.6 s the panel has slid left by its full 213 width, and the arrow sprite has
        // switched to arrowShow.
        Assert.Equal(-213, panel.anchoredPosition.x);
        Assert.Equal("arrowShow", s.Find("showHide").GetComponent<UnityEngine.UI.Image>().sprite.name);
        s.Tap(s.Find("showHide"));
        s.Wait(0.6f);
        Assert.Equal(0, panel.anchoredPosition.x);
    }

    [Fact]
    public void ConvertDiamondMineMapsWritesMaps1To48WithoutTheirBorder()
    {
        // A fresh temporary data folder receives copies of maps 1 to 48 and an empty Maps2 output
        // folder. The finally block below restores dataPath and isPlaying and deletes the folder.
        string data = Path.Combine(Path.GetTempPath(), "data-" + System.Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(data, "Resources", "Maps2"));
        using var s = new Session();
        string maps = Path.Combine(Application.dataPath, "Resources", "Maps");
        Directory.CreateDirectory(Path.Combine(data, "Resources", "Maps"));
        for (int i = 1; i <= 48; i++) File.Copy(Path.Combine(maps, "map" + i + ".txt"), Path.Combine(data, "Resources", "Maps", "map" + i + ".txt"));
        string saved = Application.dataPath;
        Application.dataPath = data;
        Application.isPlaying = false;
        try
        {
            var tool = new GameObject("tool").AddComponent<ConvertDiamondMineMaps>();
            tool.SendMessage("Update");
            // With convert false, an Update writes nothing.
            Assert.False(File.Exists(Path.Combine(data, "Resources", "Maps2", "map1.txt")));
            tool.convert = true;
            tool.SendMessage("Update");
            Assert.False(tool.convert);
            Assert.Equal(48, Directory.GetFiles(Path.Combine(data, "Resources", "Maps2")).Length);
            string map1 = File.ReadAllText(Path.Combine(maps, "map1.txt"));
            string converted = File.ReadAllText(Path.Combine(data, "Resources", "Maps2", "map1.txt"));
            // The source map is 24 wide with a one-tile border. Skipping the 4-character header,
            // the 24-character first row and the border cell of row 2 leaves 22 interior cells,
            // which become the first row of the converted 22x8 map with header "2208".
            Assert.Equal("2208" + map1.Substring(4 + 24 + 1, 22), converted.Substring(0, 26));
            // 4 header characters plus 22 × 8 cells make 180.
            Assert.Equal(4 + 22 * 8, converted.Length);
        }
        finally
        {
            Application.dataPath = saved;
            Application.isPlaying = true;
            Directory.Delete(data, true);
        }
    }
}

public class EditorTimeToolTests
{
    [Fact]
    public void MenuGeneratorAndPaintPaletteBuildLayOutTheirElements()
    {
        using var s = new Session("Menu", _ => PlayerPrefs.SetInt("EDITOR_HELP", 1));
        var generator = s.Find("Page3").GetComponent<MenuGenerator>();
        Assert.Equal(18, generator.menuElements.Length);
        // The first and last of the 18 elements show maps 55 and 72, so the page covers 55 to 72.
        Assert.Equal(new[] { 55, 72 }, new[] { 0, 17 }.Select(i => generator.menuElements[i].GetComponent<MenuElement>().numMap));
        Assert.Equal("coinD_9", generator.menuElements[0].GetComponent<MenuElement>().gem.sprite.name);
        var first = s.Find("1").GetComponent<global::Button>();
        Assert.Equal(new[] { 1 }, first.intParameters);
        Assert.Equal(s.Find("MenuController"), first.listener);

        s.Tap(s.Find("EditorButton"));
        PaintPalette palette = MapEditor.EditorController.instance.paletteController.paintPalette;
        // Elements 0 and 10 are Rubber and Change, and each starts a row of 10 one unit apart.
        // Element 11 is therefore one step right of element 10 and one row down, at (-3.5, -0.5).
        Assert.Equal(20, palette.elements.Length);
        Assert.Equal(new[] { "Rubber", "tile G (G)", "Change", "tile W (W)" }, new[] { 0, 1, 10, 11 }.Select(i => palette.elements[i].name));
        Assert.Equal("0", palette.types[0]);
        // b appears only by turning an a tile, not as a palette choice.
        Assert.DoesNotContain("b", palette.types);
        Assert.Equal(new Vector3(-4.5f, 0.5f, 0), palette.elements[0].transform.localPosition);
        Assert.Equal(new Vector3(-3.5f, -0.5f, 0), palette.elements[11].transform.localPosition);
    }
}
