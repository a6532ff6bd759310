/*
 * Each fact here starts a fresh Session, then enters a level from the menu or plays a map string
 * through Session.PlayMap. It drives the run with touch, wait, click and key commands and checks
 * objects, positions, the counter text and the captured console. Session.Map takes rows top first
 * and reverses them, so the last row given is y = 0 and each row above adds 1. The helpers read
 * the pad and jump button from GameController.instance, so they only work once a game scene is
 * loaded.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
    static TouchPad Pad => GameController.instance.touchPad;
    /// <summary>
    /// Presses finger 1 dx pixels right of the pad centre (left if negative) and leaves it down;
    /// send "up 1" before pressing with finger 1 again.
    /// </summary>
    static void HoldPad(Session s, int dx) => s.Run($"down 1 {Pad.centerX + dx} {Pad.centerY}");
    static void Jump(Session s)
    {
        JumpButton j = GameController.instance.jumpButton;
        s.Run($"tap {j.centerX} {j.centerY}");
    }

    [Fact]
    public void Map1IsBuiltWithGrassBlocksTheHeroAndAFollowingCamera()
    {
        using var s = new Session();
        s.Tap(s.Find("1"));
        Assert.Equal(12, s.Count("BLOCK"));
        // The floor is the one BLOCK scaled 22 wide. Its centre of 11.5 puts it from 0.5 to 22.5.
        Transform floor = Host.Find(o => o.name == "BLOCK" && o.transform.localScale.x == 22).Single().transform;
        Assert.Equal(new Vector3(11.5f, 0.5f, 0), floor.position);
        Assert.Equal(44, floor.GetComponentsInChildren<SpriteRenderer>().Length);
        // These 17 coins match the 17 diamonds that finishing map 1 stores in TheDoorEnds… below.
        Assert.Equal(17, s.Count("Coin(Clone)"));
        Assert.NotNull(s.Find("Door(Clone)"));
        Assert.Equal(1, s.Hero.transform.position.x);
        s.Wait(0.1f);
        // The camera x is taken after it settles, so the walk right can be measured against it.
        float cameraX = Camera.main.transform.position.x;
        // The view stays on the map, which spans -0.5 to 23.5, by the hero at either end.
        Assert.Equal(-0.5f, Camera.main.ScreenToWorldPoint(Vector3.zero).x, 2);
        HoldPad(s, 120);
        s.Wait(6);
        Assert.True(s.Hero.transform.position.x > 18);
        Assert.True(Camera.main.transform.position.x > cameraX + 3);
        // At the far end the top-right pixel (1920, 1080) maps to 23.5, the map's right edge, so
        // the view stops at the map.
        Assert.Equal(23.5f, Camera.main.ScreenToWorldPoint(new Vector3(1920, 1080, 0)).x, 1);
    }

    [Fact]
    public void AMapWithoutHeroPlacesItOnAnEmptyInnerCell()
    {
        using var s = new Session();
        // With rows reversed, the empty cells are (4, 2) and (1, 1), so the hero must stand on one
        // of them.
        s.PlayMap(Session.Map("GGGGGG", "GGGG0G", "G0GGGG", "GGGGGG"));
        Vector3 p = s.Hero.transform.position;
        Assert.True(p.x == 4 && p.y > 1.9f || p.x == 1 && p.y > 0.9f, p.ToString());
    }

    [Fact]
    public void PadMovesJumpJumpsPinchZoomsAndDragPans()
    {
        using var s = new Session();
        // The hero starts at column 2, y = 1, on a 20-wide floor between two walls.
        s.PlayMap(Session.Map("G000000000000000000G", "G000000000000000000G", "G0H0000000000000000G", "GGGGGGGGGGGGGGGGGGGG"));
        s.Wait(0.5f);
        HoldPad(s, -120);
        s.Wait(0.2f);
        Assert.Equal(-3.2f, s.Hero.rigidbody2D.velocity.x);
        // Finger 1 is released before it presses again on the other side of the pad.
        s.Run("up 1");
        HoldPad(s, 120);
        s.Wait(1);
        Assert.Equal(3.2f, s.Hero.rigidbody2D.velocity.x);
        s.Run("up 1", "wait 0.5");
        float x = s.Hero.transform.position.x;
        Assert.True(x > 3.5f);
        Jump(s);
        // Right after the tap the hero is already above 1.5, up from its floor height of about
        // 0.95.
        Assert.True(s.Hero.transform.position.y > 1.5f);
        s.Wait(2);
        Assert.Equal(0.95f, s.Hero.transform.position.y, 2);

        float size = Camera.main.orthographicSize;
        // Two fingers 100 pixels apart spread to 500 apart. Spreading must shrink orthographicSize
        // by more than 0.5, which zooms in.
        s.Run("down 1 900 600", "down 2 1000 600", "move 1 800 600", "move 2 1100 600", "move 1 700 600", "move 2 1200 600", "up 1", "up 2");
        Assert.True(Camera.main.orthographicSize < size - 0.5f);

        Vector3 cam = Camera.main.transform.position;
        // A one-finger drag 400 pixels left must move the camera more than 2 units right.
        s.Run("down 1 900 600", "move 1 700 600", "move 1 500 600", "wait 1");
        Assert.True(Camera.main.transform.position.x > cam.x + 2);
    }

    [Fact]
    public void ACoinJumpedOntoCountsOnceAndCoinBricksCountOnTheCounter()
    {
        using var s = new Session();
        // The hero is at (2, 1), a coin at (4, 1) and a V tile at (1, 3).
        s.PlayMap(Session.Map("G00000G", "GV0000G", "G00000G", "G0H0C0G", "GGGGGGG"));
        HoldPad(s, 120);
        Jump(s);
        s.Wait(1);
        Assert.Equal("1 x", s.Counter);
        Assert.Equal(0, s.Count("Coin(Clone)"));
        // The coin sound must play exactly once, so touching the coin counts a single time.
        Assert.Single(Regex.Matches(s.Out, "played coin.wav"));
        s.Run("up 1");
        // Finger 1 walks the hero back left for 1.5 s, under the V tile, and is then released.
        HoldPad(s, -120);
        s.Wait(1.5f);
        s.Run("up 1");
        Jump(s);
        s.Wait(1);
        Jump(s);
        s.Wait(1);
        // After two jumps under it the counter reads 2 and the brick shows its brickCoinWasted
        // sprite.
        Assert.Equal("2 x", s.Counter);
        Assert.Equal("brickCoinWasted", s.Find("BrickCoin(Clone)").GetComponent<SpriteRenderer>().sprite.name);
    }

    /// <summary>
    /// Each row set is one map. A pad of 120 walks the hero right into the bee and the bird; in the
    /// "fall" map the bottom row has no floor under the hero.
    /// </summary>
    [Theory]
    [InlineData("spike", 0, "G000G", "G0H0G", "G0a0G", "GGGGG")]
    [InlineData("beetle", 0, "G00000G", "GE00H0G", "GGGGGGG")]
    [InlineData("turtle", 0, "G00000G", "GT00H0G", "GGGGGGG")]
    [InlineData("bee", 120, "G0000G", "GH0F0G", "GGGGGG")]
    [InlineData("bird", 120, "G0000G", "GH0Q0G", "GGGGGG")]
    [InlineData("monkey", 0, "G0000000000G", "GH0000000O0G", "GGGGGGGGGGGG")]
    [InlineData("cannon", 0, "G000000G", "GH0000NG", "GGGGGGGG")]
    [InlineData("fall", 0, "G000G", "G0H0G", "G000G")]
    public void HazardsKillTheHero(string what, int pad, params string[] rows)
    {
        using var s = new Session();
        s.PlayMap(Session.Map(rows));
        if (pad != 0) HoldPad(s, pad);
        // Eight seconds gives the slower hazards, such as the monkey and the cannon, time to reach
        // the hero.
        s.Wait(8);
        Assert.True(s.Hero.isDead, what);
        Assert.NotNull(s.Find("RestartMenu(Clone)"));
        Assert.Contains("AudioBypass: played hurt.wav", s.Out);
    }

    [Fact]
    public void ABeetleWalksAndTurnsAtAWall()
    {
        using var s = new Session();
        // Walls at columns 0, 3 and 8 shut the hero away from the beetle, which has columns 4 to 7
        // to walk in.
        s.PlayMap(Session.Map("GGGGGGGGG", "GH0GE000G", "GGGGGGGGG"));
        Transform beetle = s.Find("Bettle(Clone)").transform;
        float right = 0;
        // Sampling every 0.1 s for 4 s catches the furthest right point before the beetle turns.
        for (int i = 0; i < 40; i++) { s.Wait(0.1f); right = Mathf.Max(right, beetle.position.x); }
        Assert.True(right > 6.9f, right.ToString());
        // Reaching past 6.9 and then being back below 6 shows that it turned at the wall in column
        // 8.
        Assert.True(beetle.position.x < 6, beetle.position.ToString());
        Assert.False(s.Hero.isDead);
    }

    [Theory]
    [InlineData("Bettle", 'E')]
    [InlineData("Bee", 'F')]
    [InlineData("Kong", 'O')]
    public void AStompFromAboveCrushesTheEnemy(string enemy, char tile)
    {
        using var s = new Session();
        // The hero starts at y = 4 and falls three rows onto the enemy at (2, 1).
        s.PlayMap(Session.Map("G0H0G", "G000G", "G000G", "G0" + tile + "0G", "GGGGG"));
        s.Wait(1.2f);
        Assert.False(s.Hero.isDead);
        Assert.Null(s.Find(enemy + "(Clone)"));
        // The O enemy plays kongDie; the other two play bettleCrush.
        Assert.Contains("AudioBypass: played " + (tile == 'O' ? "kongDie" : "bettleCrush") + ".wav", s.Out);
    }

    [Fact]
    public void BricksBreakFromBelowWalkBricksCrumbleSpringsLaunch()
    {
        using var s = new Session();
        // The brick sits at (2, 3), two rows above the hero, so the jump hits it from below.
        s.PlayMap(Session.Map("G000G", "G0B0G", "G000G", "G0H0G", "GGGGG"));
        s.Wait(0.5f);
        Jump(s);
        s.Wait(0.5f);
        Assert.Null(s.Find("Brick(Clone)"));
        Assert.NotNull(s.Find("BrickParticles(Clone)"));

        s.PlayMap(Session.Map("G0H0G", "G000G", "G0W0G", "G000G", "GGGGG"));
        s.Wait(0.4f);
        // The hero starts at y = 4 and is still above 2.5 after landing on the W tile at y = 2.
        Assert.True(s.Hero.transform.position.y > 2.5f);
        s.Wait(1);
        Assert.Null(s.Find("WalkBrick(Clone)"));
        // The brick is gone a second later and the hero has dropped below 1.5 to the floor.
        Assert.True(s.Hero.transform.position.y < 1.5f);

        s.PlayMap(Session.Map("G000G", "G000G", "G000G", "G000G", "G000G", "G0H0G", "G0M0G", "GGGGG"));
        float top = 0;
        // Sampling every 0.02 s for 1.2 s records the peak the spring at (2, 1) launches the hero
        // to.
        for (int i = 0; i < 60; i++) { s.Run("wait 0.02"); top = Mathf.Max(top, s.Hero.transform.position.y); }
        Assert.True(top > 4, top.ToString());
        Assert.Contains("AudioBypass: played spring.wav", s.Out);
    }

    [Fact]
    public void ASwitchOpensTheLocksOfItsColourForTwoSeconds()
    {
        using var s = new Session();
        s.PlayMap(Session.Map("GH0000G", "GL00KfG", "GGGGGGG"));
        s.Wait(0.3f);
        Assert.Equal(1, s.Count("Lock(Clone)"));
        // Lock.locks also holds inactive locks, so the test picks out the single active one.
        Assert.Equal(1, Lock.locks.Single(l => l.gameObject.activeSelf).color);
        HoldPad(s, 120);
        s.Wait(0.4f);
        s.Run("up 1");
        s.Wait(1);
        Assert.Equal(1, s.Count("Lock(Clone)"));
        s.Wait(1.2f);
        // Count is still 1 a second after the pad is released and becomes 2 after another 1.2 s.
        Assert.Equal(2, s.Count("Lock(Clone)"));
    }

    [Fact]
    public void DeathShowsTheRestartMenuAndRestartRebuildsTheMap()
    {
        using var s = new Session();
        // The bottom row has no floor under the hero, so it falls and dies. The coin shows whether
        // the restart rebuilds the map.
        s.PlayMap(Session.Map("G0C0G", "G0H0G", "G000G"));
        s.Wait(1);
        Assert.True(s.Hero.isDead);
        s.Run("click restart", "wait 0.1");
        Assert.Null(s.Find("RestartMenu(Clone)"));
        Assert.False(s.Hero.isDead);
        // A restart must leave exactly one hero and one coin, not copies.
        Assert.Equal(1, s.Count("Hero(Clone)"));
        Assert.Equal(1, s.Count("Coin(Clone)"));
        // PlayMap sets CURRENT_MAP to -1, which the event name shows as -001.
        Assert.Contains("PlayLevel_-001 restarting=True", s.Out);
        Assert.True(GameController.instance.jumpButton.enabled);
    }

    [Fact]
    public void TheDoorEndsTheLevelKeepingTheBestDiamondsAndReturnsToTheMenu()
    {
        // The hook stores 20 diamonds for map 2 before the menu loads.
        using var s = new Session("Menu", _ => Data.setMapDiamonds(2, 20));
        s.Tap(s.Find("2"));
        HoldPad(s, 120);
        s.Wait(11);
        s.Run("up 1");
        Assert.Equal("Menu", Host.loadedLevel);
        // Finishing with 11 to 18 diamonds leaves the stored 20, since only a higher score
        // replaces it.
        Assert.Equal(20, Data.getMapDiamonds(2));
        Assert.Contains("Flurry: event FinishLevel_002 Diamonds=11-18 Time=", s.Out);
        s.Tap(s.Find("1"));
        HoldPad(s, 120);
        s.Wait(11);
        Assert.Equal(17, Data.getMapDiamonds(1));
        // The world 0 total is 20 from map 2 plus 17 from map 1.
        Assert.Equal(37, Data.getWorldDiamonds(0));
        Assert.Equal(1, PlayerPrefs.GetInt("LAST_LEVEL_PLAYED"));
    }

    [Fact]
    public void TheBackButtonReturnsToTheMenuOrTheEditor()
    {
        using var s = new Session();
        s.Tap(s.Find("3"));
        s.Run("click back");
        Assert.Equal("Menu", Host.loadedLevel);
        // A map played as the editor plays it returns to the editor, not the menu.
        s.PlayMap(Session.Map("G0H0G", "GGGGG"));
        s.Run("click back");
        Assert.Equal("editor", Host.loadedLevel);
    }

    [Fact]
    public void FromMap11TheZoomHintPausesTheGameUntilATapAndStaysAwayAfterTheAppQuits()
    {
        using var s = new Session();
        s.Tap(s.Find("10"));
        // Map 10 shows no zoom hint; map 11 is the first that does.
        Assert.Null(s.Find("ZoomTutorialScreen(Clone)"));
        s.Run("click back");
        s.Tap(s.Find("11"));
        s.Wait(0.1f);
        Assert.NotNull(s.Find("ZoomTutorialScreen(Clone)"));
        Assert.Equal(0, Time.timeScale);
        Vector3 hero = s.Hero.transform.position;
        s.Wait(1);
        // With timeScale at 0 the hero has not moved after a second of waiting.
        Assert.Equal(hero, s.Hero.transform.position);
        s.Run("tap 960 540");
        Assert.Null(s.Find("ZoomTutorialScreen(Clone)"));
        Assert.Equal(1, Time.timeScale);
        s.Run("click back", "back", "click exit");
        Assert.True(Host.quit);
        // Restart keeps the PlayerPrefs file, so after quitting, map 13 still shows no hint.
        s.Restart();
        s.Tap(s.Find("13"));
        s.Wait(0.1f);
        Assert.Null(s.Find("ZoomTutorialScreen(Clone)"));
    }
}
