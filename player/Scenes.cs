// The host's part that the Unity editor's scene and prefab files played: layer names, placeholder
// art, the prefabs under the Resources paths the scripts load, and the Menu, game and editor scenes,
// built in code when loaded.
using System;
using System.IO;
using System.Linq;
using MapEditor;
using UnityEngine;
using UnityEngine.UI;
using MenuButton = global::Button;
using EditorElement = MapEditor.Element;
using UIButton = UnityEngine.UI.Button;

public static class Scenes
{
    /// <summary>
    /// Layer numbers used by the prefabs and scenes; Setup names them, and the touch controllers
    /// take the button layer as the mask 1 &lt;&lt; 8, which is 256.
    /// </summary>
    const int ButtonLayer = 8, HeroLayer = 9, SceneLayer = 10, KongBulletLayer = 11;
    /// <summary>
    /// World index w picks a letter here for the coin sheets, while grass and backgrounds use the
    /// number itself: w = 2 registers "coinC" but "grass 2".
    /// </summary>
    static readonly string[] Worlds = { "A", "B", "C", "D", "E" };

    /// <summary>Names the layers, registers the assets and the scenes, and points dataPath at src/.</summary>
    public static void Setup()
    {
        // Climbs from the app's folder until one holds src/Resources/Maps; if no parent has it,
        // dir ends as null and dataPath falls back to "./src".
        string dir = AppContext.BaseDirectory;
        while (dir != null && !Directory.Exists(Path.Combine(dir, "src", "Resources", "Maps"))) dir = Path.GetDirectoryName(dir);
        Application.dataPath = Path.Combine(dir ?? ".", "src");
        LayerMask.SetName(ButtonLayer, "button");
        LayerMask.SetName(HeroLayer, "hero");
        LayerMask.SetName(SceneLayer, "scene");
        LayerMask.SetName(KongBulletLayer, "kongBullet");
        // Each of the five worlds gets an 11-frame grass sheet, a 10-frame coin sheet, a 16:9
        // background 19.2 by 10.8 units wide, and a coin animator controller.
        for (int w = 0; w < 5; w++)
        {
            Host.Register("Sprites/Elements/Grass/grass " + w, Sheet("grass " + w, 11));
            Host.Register("Sprites/Elements/Coins/coin" + Worlds[w], Sheet("coin" + Worlds[w], 10));
            Host.Register("Sprites/Background/background" + w, new Sprite("background" + w) { bounds = new Bounds(Vector3.zero, new Vector3(19.2f, 10.8f, 0)) });
            Host.Register("Animations/Coins/Coin" + w, new RuntimeAnimatorController { name = "Coin" + w });
        }
        foreach (string s in new[] { "switchGreen", "switchGreen_pressed", "switchRed", "switchRed_pressed", "lockGreen", "lockRed" })
            Host.Register("Sprites/Elements/Switches/" + s, new Sprite(s));
        // The prefabs are registered before the scenes, so that scene builders and the scripts
        // they start can load them by path.
        MenuPrefabs();
        GamePrefabs();
        EditorPrefabs();
        // The help screen takes the back key before the editor does.
        Host.executionOrder[typeof(EditorHelp)] = -1;
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("game", Game);
        Host.RegisterScene("editor", Editor);
    }

    /// <summary>
    /// Frames are named with a suffix from 0: Sheet("grass 0", 11) gives "grass 0_0" through "grass
    /// 0_10".
    /// </summary>
    static Sprite[] Sheet(string name, int frames) => Enumerable.Range(0, frames).Select(i => new Sprite(name + "_" + i)).ToArray();

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, int layer = 0)
    {
        var go = new GameObject(name);
        go.layer = layer;
        // Passing false keeps local values, so the position set next is relative to the parent; a
        // null parent leaves the object at the root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static SpriteRenderer Draw(GameObject go, string sprite = null)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        // With no sprite name given, the sprite is named after the object.
        sr.sprite = new Sprite(sprite ?? go.name);
        return sr;
    }

    /// <summary>
    /// Box colliders get a w by h size around the offset center; circle colliders take w as the
    /// diameter, so w 0.6 gives radius 0.3 and h is ignored; other collider types only get the
    /// trigger flag.
    /// </summary>
    static T Box<T>(GameObject go, float w, float h, bool trigger = false, float cx = 0, float cy = 0) where T : Collider2D
    {
        var c = go.AddComponent<T>();
        c.isTrigger = trigger;
        if (c is BoxCollider2D b) { b.size = new Vector2(w, h); b.center = new Vector2(cx, cy); }
        if (c is CircleCollider2D circle) circle.radius = w / 2;
        return c;
    }

    /// <summary>The animated sprite child of a hero or an enemy.</summary>
    static GameObject AnimatedSprite(GameObject go, string sprite)
    {
        GameObject child = Obj("Sprite", go.transform);
        child.AddComponent<Animator>();
        Draw(child, sprite);
        return child;
    }

    static Rigidbody2D Body(GameObject go, float gravity)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = gravity;
        return rb;
    }

    /// <summary>A world button on the button layer that sends message to listener.</summary>
    static GameObject WorldButton(string name, Transform parent, float x, float y, GameObject listener, string message, params int[] args)
    {
        // z of -1 places the button nearer the camera, which sits at z -10, than objects at 0; it
        // goes on the button layer that the touch controllers mask on.
        GameObject go = Obj(name, parent, x, y, -1, ButtonLayer);
        Draw(go);
        Box<BoxCollider2D>(go, 1, 1);
        var b = go.AddComponent<MenuButton>();
        b.listener = listener;
        b.message = message;
        // The params array is empty when no numbers are given, so intParameters is an empty array,
        // never null.
        b.intParameters = args;
        return go;
    }

    /// <summary>
    /// Turns an existing object into an editor button; the collider is sized to match the object,
    /// and args is an empty array rather than null.
    /// </summary>
    static MapEditor.Button MakeEditorButton(GameObject go, GameObject listener, string message, float w, float h)
    {
        go.layer = ButtonLayer;
        Box<BoxCollider2D>(go, w, h);
        var b = go.AddComponent<MapEditor.Button>();
        b.listener = listener;
        b.message = message;
        b.args = new int[0];
        return b;
    }

    static GameObject UI(string name, Transform parent, float x, float y, float w = 200, float h = 80)
    {
        // The RectTransform is created along with the object, so the cast to RectTransform on the
        // next lines holds.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).rect = new Rect(0, 0, w, h);
        return go;
    }

    static Text Label(GameObject go, string text)
    {
        var t = go.AddComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject MakeUIButton(string name, Transform parent, float x, float y, Component target, string method)
    {
        GameObject go = UI(name, parent, x, y);
        go.AddComponent<Image>().sprite = new Sprite(name);
        // The persistent listener calls the named method on target when clicked, and it is what
        // Program's click command triggers through onClick.Invoke.
        go.AddComponent<UIButton>().onClick.AddPersistentListener(target, method);
        // The child label carries the button's name as its text, so the click command finds these
        // buttons both by object name and by label.
        Label(UI("Text", go.transform, 0, 0), name);
        return go;
    }

    static GameObject NewCanvas(string name, Transform parent = null)
    {
        // The canvas takes the screen size at build time, so the width and height given on the
        // command line decide it.
        GameObject go = UI(name, parent, 0, 0, Screen.width, Screen.height);
        go.AddComponent<Canvas>();
        return go;
    }

    static Camera MainCamera(float size)
    {
        // The camera sits at z -10; an orthographic size of 5 shows 10 units vertically.
        GameObject go = Obj("Main Camera", null, 0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>The objects that live across scenes; the copies in later scenes remove themselves.</summary>
    static void Persistent()
    {
        // Every scene builder calls Persistent, so each scene starts with these objects.
        Obj("GeneralProperties").AddComponent<GeneralProperties>().platform = GeneralProperties.EPlatform.googlePlay;
        var flurry = Obj("Flurry").AddComponent<Flurry>();
        flurry.androidKey = "PLACEHOLDER_FLURRY_KEY";
        flurry.iosKey = "";
        Obj("Ads").AddComponent<Ads>();
        Obj("AudioManager").AddComponent<AudioManager>();
        Obj("ImmersiveMode").AddComponent<ImmersiveMode>();
        Obj("ZoomTutorial").AddComponent<ZoomTutorial>();
    }

    static void MenuPrefabs()
    {
        // The builder runs under Host.Prefab, and the path registered here is the one scripts pass
        // to Resources.Load.
        Host.Register("Prefabs/Menu/Menu", Host.Prefab(() =>
        {
            GameObject go = Obj("Menu", null, 0, 0, 0, ButtonLayer);
            Draw(go, "levelButton");
            Box<BoxCollider2D>(go, 1.6f, 0.9f);
            var e = go.AddComponent<MenuElement>();
            // The text and gem children sit at z -0.1, in front of the button art; the panel at
            // 0.1 sits behind it.
            e.levelText = Obj("level", go.transform, 0, 0.15f, -0.1f).AddComponent<TextMesh>();
            e.diamondText = Obj("diamonds", go.transform, 0.2f, -0.25f, -0.1f).AddComponent<TextMesh>();
            e.gem = Draw(Obj("gem", go.transform, -0.3f, -0.25f, -0.1f));
            e.panel = Draw(Obj("panel", go.transform, 0, 0, 0.1f));
            var b = go.AddComponent<MenuButton>();
            b.message = "clickGame";
            // One int parameter slot, 0 until something sets it.
            b.intParameters = new int[1];
            return go;
        }));
        Host.Register("Prefabs/Menu/padlock", Host.Prefab(() =>
        {
            GameObject go = Obj("padlock");
            Draw(go);
            Draw(Obj("gem", go.transform, 0, -0.3f, -0.1f));
            return go;
        }));
        Host.Register("Prefabs/Menu/exitMenu", Host.Prefab(() =>
        {
            GameObject go = Obj("exitMenu");
            var exit = go.AddComponent<ExitMenu>();
            GameObject canvas = NewCanvas("Canvas", go.transform);
            Label(UI("question", canvas.transform, 960, 640, 800), "Exit?");
            MakeUIButton("cancel", canvas.transform, 760, 440, exit, "cancelClick");
            MakeUIButton("exit", canvas.transform, 1160, 440, exit, "exitClick");
            return go;
        }));
    }

    static void Menu()
    {
        Persistent();
        Camera cam = MainCamera(5);
        Obj("TouchController").AddComponent<global::TouchController>();
        // The mask 1 << ButtonLayer is 256 and limits touch hits to the button layer.
        Obj("MultiTouchButtonController").AddComponent<global::MultiTouchButtonController>().buttonLayer = 1 << ButtonLayer;
        GameObject controllerObj = Obj("MenuController");
        var controller = controllerObj.AddComponent<MenuController>();
        controllerObj.AddComponent<Hack>();

        GameObject canvas = NewCanvas("Canvas");
        GameObject panel = UI("Panel", canvas.transform, 960, 980, 1200, 160);
        panel.AddComponent<CanvasScalerLimits>();
        GameObject title = UI("Title", panel.transform, 0, 0, 1000, 120);
        controller.title = Label(title, "Levels");
        // SpanishText gets the Spanish wording of the title label.
        title.AddComponent<SpanishText>().text = "Niveles";
        var counter = UI("MenuCounter", canvas.transform, 1700, 980).AddComponent<MenuCounter>();
        counter.counterText = Label(UI("Count", counter.transform, 40, 0), "0 x");
        counter.gemSpriteImage = UI("Gem", counter.transform, -60, 0, 80, 80).AddComponent<Image>();
        controller.menuCounter = counter;

        GameObject scroll = Obj("Scroll");
        var generic = scroll.AddComponent<GenericScroll>();
        // Five pages, one for each world in Worlds.
        generic.NUM_MENUS = 5;
        controller.pages = new MenuPage[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject page = Obj("Page" + i, scroll.transform);
            var menuPage = page.AddComponent<MenuPage>();
            menuPage.numPage = i;
            menuPage.menuElements = new GameObject[0];
            var generator = page.AddComponent<MenuGenerator>();
            generator.menuElements = new GameObject[0];
            // Each page starts 18 levels after the previous: page 0 at level 1, page 1 at 19, page
            // 4 at 73.
            generator.startCount = 18 * i + 1;
            generator.generate = true;
            // Calling Update by message makes the generator act on generate at build time, before
            // MenuScroll is added below, instead of on a later frame.
            page.SendMessage("Update");
            controller.pages[i] = menuPage;
        }
        // Added after the pages so that its Start, which shows the page's gems, runs after the
        // elements' Start, which add every level's gems to the counter.
        var menuScroll = scroll.AddComponent<MenuScroll>();
        controller.menuScroll = menuScroll;
        // Both arrows are root objects 16 units apart at x ±8 and send arrowNext or arrowBack to
        // the Scroll object.
        menuScroll.nextArrow = WorldButton("nextArrow", null, 8, -0.3f, scroll, "arrowNext");
        menuScroll.backArrow = WorldButton("backArrow", null, -8, -0.3f, scroll, "arrowBack");
        foreach (GameObject arrow in new[] { menuScroll.nextArrow, menuScroll.backArrow })
        {
            arrow.AddComponent<ChangeColorWhenTouch>();
            arrow.AddComponent<IncrementScaleWhenTouch>();
        }

        var indicator = Obj("GenericScrollIndicator").AddComponent<GenericScrollIndicator>();
        indicator.genericScroll = generic;
        indicator.indicators = new GameObject[5];
        indicator.normalColor = new Color(1, 1, 1, 0.5f);
        indicator.selectedColor = Color.white;
        for (int i = 0; i < 5; i++)
        {
            // Dots sit one unit apart from x -2 to 2, and each sends its own index to
            // indicatorTouch: indicator3 at x 1 sends 3.
            GameObject dot = WorldButton("indicator" + i, indicator.transform, -2 + i, -3.6f, controllerObj, "indicatorTouch", i);
            dot.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            dot.AddComponent<Animator>();
            indicator.indicators[i] = dot;
        }

        // The button is created with no listener and then made its own listener, since the object
        // has to exist before it can point at itself.
        GameObject editor = WorldButton("EditorButton", null, 0, 0, null, "openEditor");
        editor.GetComponent<MenuButton>().listener = editor;
        editor.AddComponent<EditorButton>();
        // AnimatedButton is added disabled.
        editor.AddComponent<AnimatedButton>().enabled = false;
        editor.AddComponent<ChangeColorWhenTouch>();
        var corner = editor.AddComponent<SpritePosition>();
        // Pins the button to the bottom-right corner with a 0.3 unit margin on both axes.
        corner.position = SpritePosition.EPosition.downRight;
        corner.margin = new Vector2(0.3f, 0.3f);

        GameObject gas = Obj("MenuAnimationGas", null, 0, -4, 1);
        gas.AddComponent<ParticleEmitter>().maxEmission = 10;
        gas.AddComponent<MenuAnimationGas>();
        GameObject background = Obj("Background", null, 0, 0, 10);
        // Draw's sprite named after the object is replaced with world 0's background, which Setup
        // registered.
        Draw(background).sprite = Resources.Load<Sprite>("Sprites/Background/background0");
        background.AddComponent<BackgroundAdjustWidth>();
    }

    /// <summary>
    /// Registers the prefab under Prefabs/Elements/ plus its name and returns it, so callers such
    /// as Solid can change it further.
    /// </summary>
    static GameObject ElementPrefab(string name, Action<GameObject> build)
    {
        GameObject prefab = Host.Prefab(() =>
        {
            GameObject go = Obj(name);
            build(go);
            return go;
        });
        Host.Register("Prefabs/Elements/" + name, prefab);
        return prefab;
    }

    /// <summary>
    /// A walker is a gravity body with a 0.8 by 0.6 box, a front trigger under its animated sprite
    /// child and a ground trigger under the root, 0.3 below center.
    /// </summary>
    static void Walker<T>(string name, float gravity) where T : Bettle => ElementPrefab(name, go =>
    {
        Body(go, gravity);
        Box<BoxCollider2D>(go, 0.8f, 0.6f);
        GameObject front = Obj("CheckFront", AnimatedSprite(go, name).transform, 0, -0.35f);
        Box<BoxCollider2D>(front, 0.1f, 0.1f, true);
        front.AddComponent<CheckFront>();
        GameObject ground = Obj("CheckGround", go.transform, 0, -0.3f);
        Box<BoxCollider2D>(ground, 0.6f, 0.1f, true);
        // The walker script is added after both checks exist, so its references can be set right
        // away.
        T walker = go.AddComponent<T>();
        walker.bettleCheckGround = ground.AddComponent<BettleCheckGround>();
        walker.bettleCheckFront = front.GetComponent<CheckFront>();
    });

    /// <summary>
    /// Flyers get a body with zero gravity scale.
    /// </summary>
    static void Flyer<T>(string name) where T : Component => ElementPrefab(name, go =>
    {
        go.AddComponent<T>();
        Body(go, 0);
        Box<BoxCollider2D>(go, 0.8f, 0.6f);
        AnimatedSprite(go, name);
    });

    /// <summary>
    /// Solids go on the scene layer with a 1 by 1 box; the optional Animator is added before the
    /// component T.
    /// </summary>
    static GameObject Solid<T>(string name, bool animated = false) where T : Component => ElementPrefab(name, go =>
    {
        go.layer = SceneLayer;
        Draw(go);
        Box<BoxCollider2D>(go, 1, 1);
        if (animated) go.AddComponent<Animator>();
        go.AddComponent<T>();
    });

    static void GamePrefabs()
    {
        // The hero and its ground check both use the hero layer.
        Host.Register("Prefabs/Hero", Host.Prefab(() =>
        {
            GameObject go = Obj("Hero", null, 0, 0, 0, HeroLayer);
            Body(go, 4);
            Box<BoxCollider2D>(go, 0.7f, 0.9f);
            GameObject ground = Obj("CheckGround", go.transform, 0, -0.45f, 0, HeroLayer);
            Box<BoxCollider2D>(ground, 0.6f, 0.1f, true);
            ground.AddComponent<HeroCheckGround>();
            AnimatedSprite(go, "hero");
            go.AddComponent<Hero>();
            go.AddComponent<HeroControls>();
            go.AddComponent<HeroAnimations>();
            go.AddComponent<PlayerCamera>();
            go.AddComponent<LimitedGravity>();
            return go;
        }));
        Walker<Bettle>("Bettle", 1);
        Walker<Turtle>("Turtle", 1);
        Flyer<Bee>("Bee");
        Flyer<Bird>("Bird");
        // The bullet prefab gets no Resources path; it is reached only through Kong's bulletPrefab
        // field.
        GameObject bullet = Host.Prefab(() =>
        {
            GameObject go = Obj("KongBullet", null, 0, 0, 0, KongBulletLayer);
            Body(go, 1);
            Box<CircleCollider2D>(go, 0.4f, 0.4f);
            Draw(go);
            go.AddComponent<KongBullet>();
            return go;
        });
        ElementPrefab("Kong", go =>
        {
            Body(go, 1);
            Box<BoxCollider2D>(go, 0.8f, 0.9f);
            AnimatedSprite(go, "Kong");
            go.AddComponent<Kong>().bulletPrefab = bullet;
        });
        Solid<Box>("Box");
        Solid<Brick>("Brick");
        // Solid returns the prefab, so the BrickCoin on it can be given its wastedSprite here.
        Solid<BrickCoin>("BrickCoin", true).GetComponent<BrickCoin>().wastedSprite = new Sprite("brickCoinWasted");
        Solid<Lock>("Lock");
        Solid<WalkBrick>("WalkBrick");
        Solid<Cannon>("Cannon");
        ElementPrefab("Coin", go => { go.AddComponent<Coin>(); Draw(go); go.AddComponent<Animator>(); Box<CircleCollider2D>(go, 0.6f, 0.6f, true); });
        ElementPrefab("Door", go => { go.AddComponent<Door>(); Draw(go); Box<BoxCollider2D>(go, 0.5f, 0.8f, true); });
        // Box only sets the trigger flag on a PolygonCollider2D; the 1 by 1 size is ignored.
        ElementPrefab("Spike", go => { go.AddComponent<Spike>(); Draw(go); Box<PolygonCollider2D>(go, 1, 1, true); });
        ElementPrefab("CannonBullet", go => { go.AddComponent<CannonBullet>(); Body(go, 0); Draw(go); Box<BoxCollider2D>(go, 0.4f, 0.4f, true); });
        ElementPrefab("Switch", go =>
        {
            var sw = go.AddComponent<Switch>();
            // The drawn sprite, named "switch", is the switch's deactive sprite, and
            // "switch_pressed" is its active sprite.
            sw.deactiveSprite = Draw(go, "switch").sprite;
            sw.activeSprite = new Sprite("switch_pressed");
            Box<BoxCollider2D>(go, 1, 1, true);
        });
        ElementPrefab("Spring", go =>
        {
            var spring = go.AddComponent<Spring>();
            spring.spriteRenderer = Draw(go);
            spring.sprite1 = spring.spriteRenderer.sprite;
            spring.sprite2 = new Sprite("Spring_pressed");
            // The 0.8 by 0.5 trigger is centered 0.25 below the origin, so it spans y -0.5 to 0.
            Box<BoxCollider2D>(go, 0.8f, 0.5f, true, 0, -0.25f);
        });
        foreach (string p in new[] { "BrickParticles", "CannonParticles", "BettleParticles", "BeeParticles", "KongParticles" })
            ElementPrefab(p, go => go.AddComponent<ParticleEmitter>());

        Host.Register("Prefabs/Menu/RestartMenu", Host.Prefab(() =>
        {
            GameObject go = Obj("RestartMenu");
            var menu = go.AddComponent<RestartMenu>();
            GameObject canvas = NewCanvas("Canvas", go.transform);
            // The shade covers the whole 1920 by 1080 canvas in black at half alpha.
            Image shade = UI("Panel", canvas.transform, 960, 540, 1920, 1080).AddComponent<Image>();
            shade.color = new Color(0, 0, 0, 0.5f);
            GameObject restart = MakeUIButton("restart", canvas.transform, 960, 540, menu, "restartButton");
            // The shade and the restart image are the graphics that appear, and targetColor is
            // left empty.
            menu.appearImages = new MaskableGraphic[] { shade, restart.GetComponent<Image>() };
            menu.targetColor = new Color[0];
            return go;
        }));
        Host.Register("Prefabs/Menu/ZoomTutorialScreen", Host.Prefab(() =>
        {
            GameObject go = Obj("ZoomTutorialScreen");
            Draw(go, "zoomHint");
            go.AddComponent<ZoomTutorialScreen>();
            return go;
        }));
    }

    static void Game()
    {
        Persistent();
        Camera cam = MainCamera(5);
        // The touch pad, jump button and background are children of the camera, so they move with
        // it; the background at z 20 is drawn behind everything.
        var pad = Obj("TouchPad", cam.transform).AddComponent<TouchPad>();
        Draw(pad.gameObject);
        pad.controlObj = Obj("knob", pad.transform, 0, 0, -0.1f).transform;
        Draw(pad.controlObj.gameObject);
        var jump = Obj("JumpButton", cam.transform).AddComponent<JumpButton>();
        Draw(jump.gameObject);
        var background = Obj("Background", cam.transform, 0, 0, 20).AddComponent<Background>();
        Draw(background.gameObject);
        cam.gameObject.AddComponent<GameCameraScale>();
        cam.gameObject.AddComponent<RotationControls>();

        var controller = Obj("GameController").AddComponent<GameController>();
        controller.touchPad = pad;
        controller.jumpButton = jump;
        controller.background = background;
        GameObject canvas = NewCanvas("Canvas");
        var counter = UI("Counter", canvas.transform, 1700, 1000).AddComponent<Counter>();
        counter.counterText = Label(UI("Count", counter.transform, 40, 0), "0 x");
        counter.counterImage = UI("Gem", counter.transform, -60, 0, 80, 80).AddComponent<Image>();
        Obj("MapLoader").AddComponent<MapLoader>();
        // The back button goes at the top-left of the 1920 by 1080 canvas and calls backButton on
        // the GameController.
        MakeUIButton("back", canvas.transform, 100, 1000, controller, "backButton");
        Obj("TouchController").AddComponent<global::TouchController>();
        Obj("MultiTouchButtonController").AddComponent<global::MultiTouchButtonController>().buttonLayer = 1 << ButtonLayer;
    }

    static void EditorPrefabs()
    {
        Host.Register("Prefabs/EditorHelpCanvas", Host.Prefab(() =>
        {
            // The prefab returns the canvas, the parent of EditorHelp, so loading it brings the
            // whole help screen.
            GameObject canvas = NewCanvas("EditorHelpCanvas");
            GameObject helpObj = UI("EditorHelp", canvas.transform, 0, 0, 1920, 1080);
            var help = helpObj.AddComponent<EditorHelp>();
            help.mainPanel = UI("mainPanel", helpObj.transform, 960, 540, 1600, 900);
            Label(help.mainPanel, "Pick an element in the palette and touch the map to paint it.");
            help.toggle = UI("toggle", helpObj.transform, 300, 150, 80, 80).AddComponent<Toggle>();
            // Both buttons send their messages to the EditorHelp object, with colliders sized to
            // their rects.
            MakeEditorButton(UI("dontShowAgain", helpObj.transform, 450, 150, 400, 100), helpObj, "clickDontShowAgain", 400, 100);
            MakeEditorButton(UI("close", helpObj.transform, 1600, 150, 300, 100), helpObj, "close", 300, 100);
            return helpObj.transform.parent.gameObject;
        }));
    }

    /// <summary>
    /// Each letter of the two strings becomes one editor element: 18 shown in the palette and 7
    /// hidden.
    /// </summary>
    static readonly string PaletteLetters = "GHCBVDXMNWLKaEFOTQ";
    static readonly string HiddenLetters = "bcdefgh";

    static void Editor()
    {
        Persistent();
        var editor = Obj("EditorController").AddComponent<EditorController>();
        Camera cam = MainCamera(5);
        editor.editorControls = cam.gameObject.AddComponent<EditorControls>();
        editor.scrollCamera = cam.gameObject.AddComponent<ScrollCamera>();
        editor.editorCameraScale = cam.gameObject.AddComponent<EditorCameraScale>();
        Obj("TouchController").AddComponent<MapEditor.TouchController>();
        Obj("MultiTouchButtonController").AddComponent<MapEditor.MultiTouchButtonController>().buttonLayer = 1 << ButtonLayer;

        var data = Obj("MEData").AddComponent<MEData>();
        data.nothingTypeString = "0";
        // Letter c becomes an element named and drawn as "tile c" with type string c; only letters
        // of HiddenLetters are hidden, so 'b' is hidden and 'a' shows.
        data.elements = (PaletteLetters + HiddenLetters).Where(c => c != 'S')
            .Select(c => new EditorElement { name = "tile " + c, typeString = c.ToString(), sprite = new Sprite("tile " + c), hideInPallete = HiddenLetters.Contains(c) })
            .ToList();
        editor.data = data;
        var map = Obj("EditorGenerateMap").AddComponent<EditorGenerateMap>();
        // The map background sits at z 1 and its borders at z 2, behind map content at 0.
        map.background = Obj("MapBackground", null, 0, 0, 1).transform;
        Draw(map.background.gameObject);
        map.backgroundBorders = Obj("MapBackgroundBorders", null, 0, 0, 2).transform;
        Draw(map.backgroundBorders.gameObject);
        editor.editorGenerateMap = map;
        editor.scrollCamera.editorGenerateMap = map;
        editor.editorCameraScale.editorGenerateMap = map;

        // Palettes at z -5 sit in front of the map.
        GameObject palettes = Obj("PaletteController", null, 0, 0, -5);
        var paletteController = palettes.AddComponent<PaletteController>();
        editor.paletteController = paletteController;
        editor.editorCameraScale.palettes = paletteController;
        var paint = Obj("PaintPalette", palettes.transform).AddComponent<PaintPalette>();
        paint.elements = new GameObject[0];
        paint.types = new string[0];
        paint.rubberSprite = new Sprite("rubber");
        paint.changeSprite = new Sprite("change");
        paint.background = Obj("PaletteBackground", paint.transform, 0, 0, 0.2f).transform;
        paint.backgroundBorders = Obj("PaletteBorders", paint.transform, 0, 0, 0.3f).transform;
        // build runs after all palette fields are set, since it reads them.
        paint.build();
        GameObject settings = Obj("SettingsPalette", palettes.transform);
        settings.AddComponent<SettingsPalette>();
        string[] messages = { "incTop", "incDown", "incLeft", "incRight", "decTop", "decDown", "decLeft", "decRight", "zoomIn", "zoomOut", "adjustZoom", "clickChange" };
        // Twelve buttons one unit apart from x -5.5 to 5.5, each sending its own name as the
        // message to SettingsPalette.
        for (int i = 0; i < messages.Length; i++)
        {
            GameObject b = Obj(messages[i], settings.transform, i - 5.5f, 0);
            Draw(b);
            MakeEditorButton(b, settings, messages[i], 1, 1);
        }

        GameObject canvas = NewCanvas("Canvas");
        // The save panel is 282 by 600, split into a 107 high top and a 373 high lower part.
        GameObject panel = UI("SavePanel", canvas.transform, 0, 300, 282, 600);
        var save = panel.AddComponent<SavePanelController>();
        editor.savePanelController = save;
        paletteController.savePanelController = save;
        GameObject top = UI("top", panel.transform, 140, 500, 282, 107);
        GameObject down = UI("down", panel.transform, 140, 200, 282, 373);
        save.scroll = (RectTransform)UI("scroll", down.transform, 0, 0, 282, 373).transform;
        // Each saved map row is built from this prefab: a 282 by 60 button with an empty label.
        save.savedMapPrefab = Host.Prefab(() =>
        {
            GameObject row = UI("SavedMap", null, 0, 0, 282, 60);
            var savedMap = row.AddComponent<SavedMap>();
            row.AddComponent<UIButton>();
            savedMap.text = Label(UI("Text", row.transform, 0, 0, 282, 60), "");
            return row;
        });
        GameObject field = UI("mapName", top.transform, 0, 40);
        save.currentMapInputField = field.AddComponent<InputField>();
        Label(UI("Text", field.transform, 0, 0), "");
        // Every change of the map name field calls mainTextChanged on the save panel.
        save.currentMapInputField.onValueChange.AddPersistentListener(save, "mainTextChanged");
        GameObject add = MakeUIButton("add", top.transform, -60, -30, save, "addButton");
        save.addButtonButton = add.GetComponent<UIButton>();
        save.addButtonImage = add.GetComponent<Image>();
        MakeUIButton("bin", top.transform, 60, -30, save, "binButton");
        GameObject handle = UI("showHide", panel.transform, 282, 200, 28, 110);
        var appear = panel.AddComponent<SavePanelAppear>();
        appear.showHideArrow = handle.AddComponent<Image>();
        appear.hideSprite = new Sprite("arrowHide");
        appear.showSprite = new Sprite("arrowShow");
        // The show/hide handle's collider, 42 by 165, is larger than its 28 by 110 rect.
        MakeEditorButton(handle, panel, "clickShowHide", 42, 165);
        var width = panel.AddComponent<ConstantPhysicalWidth>();
        width.showHide = (RectTransform)handle.transform;
        width.width = 0.1f;
        var alignment = panel.AddComponent<PanelAlingment>();
        alignment.topPanel = (RectTransform)top.transform;
        alignment.downPanel = (RectTransform)down.transform;

        GameObject listener = Obj("DMEditorController");
        var dm = listener.AddComponent<DMEditorController>();
        // The back and play buttons sit at the right edge, x 1820, and call DMEditorController.
        dm.backButtonObj = MakeUIButton("back", canvas.transform, 1820, 1000, dm, "backButton");
        dm.playButtonObj = MakeUIButton("play", canvas.transform, 1820, 880, dm, "playButton");
        dm.diamondCounterText = Label(UI("diamonds", canvas.transform, 1000, 1000), "0 x");
        dm.diamondCounterImage = UI("diamondImage", canvas.transform, 880, 1000, 80, 80).AddComponent<Image>();
        editor.diamondsText = dm.diamondCounterText;
        // The editor's events go to the DMEditorController object.
        editor.eventListener = listener;
        Obj("AutomaticSave").AddComponent<AutomaticSave>();
    }
}
