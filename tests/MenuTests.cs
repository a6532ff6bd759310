/*
 * These tests open the Menu scene and check the level pages, the diamond store in Data, paging,
 * level launch, the unlock code, the exit prompt and the editor button. Some seed
 * Data.setMapDiamonds in the Session hook so scores exist before the menu builds. Levels are found
 * by their number as the object name, and pages by "Page" plus the index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static string Diamonds(Session s, int map) => s.Find(map.ToString()).transform.Find("diamonds").GetComponent<TextMesh>().text;
    /// <summary>
    /// A page counts as locked while it holds a padlock(Clone) child.
    /// </summary>
    static bool Locked(Session s, int page) => s.Find("Page" + page).transform.Find("padlock(Clone)") != null;

    [Fact]
    public void PagesShowEachLevelsDiamondsThePagesTotalAndLockUntil300Gems()
    {
        using var s = new Session("Menu", _ =>
        {
            for (int map = 1; map <= 18; map++) Data.setMapDiamonds(map, 17);
            // Maps 1 to 18 at 17 each give the counter's 306. Map 19 is not in that total, as
            // world 1 starts at map 19 or earlier (maps 20 and 21 are in world 1 below).
            Data.setMapDiamonds(19, 4);
        });
        Assert.Equal("17", Diamonds(s, 1));
        Assert.Equal("4", Diamonds(s, 19));
        Assert.Equal("306 x", s.Counter);
        Assert.False(Locked(s, 1));
        // With 306 diamonds page 1 is open and page 2 still locked. Level 37 has no Button, so it
        // can't be tapped.
        Assert.True(Locked(s, 2));
        Assert.Null(s.Find("37").GetComponent<Button>());
    }

    [Fact]
    public void SetMapDiamondsKeepsOnlyAHigherScoreAndUpdatesTheWorldTotal()
    {
        using var s = new Session();
        Data.setMapDiamonds(20, 9);
        // The lower score of 3 must not replace 9.
        Data.setMapDiamonds(20, 3);
        Data.setMapDiamonds(21, 5);
        Assert.Equal(9, Data.getMapDiamonds(20));
        // World 1 holds 9 + 5 = 14, and world 0 stays at 0.
        Assert.Equal(14, Data.getWorldDiamonds(1));
        Assert.Equal(0, Data.getWorldDiamonds(0));
    }

    [Fact]
    public void SwipeArrowsAndIndicatorsChangeThePage()
    {
        using var s = new Session();
        var scroll = s.Find("Scroll").GetComponent<GenericScroll>();
        // An 800-pixel swipe to the left moves the menu from page 0 to page 1.
        s.Run("down 1 1500 300", "move 1 1300 300", "move 1 1000 300", "move 1 700 300", "up 1", "wait 1");
        Assert.Equal(1, scroll.menuPosition);
        Assert.Equal("0 x", s.Counter);
        s.Tap(s.Find("nextArrow"));
        s.Wait(1);
        Assert.Equal(2, scroll.menuPosition);
        s.Tap(s.Find("backArrow"));
        s.Wait(1);
        Assert.Equal(1, scroll.menuPosition);
        s.Tap(s.Find("indicator4"));
        s.Wait(3);
        Assert.Equal(4, scroll.menuPosition);
        // Page 4 is the last, so nextArrow is gone; Assert.False uses Unity's bool conversion of a
        // missing object.
        Assert.False(s.Find("nextArrow"));
        // Each page is 2 × 5 × 1920 / 1080 ≈ 17.78 units, so page 4 sits at about -71.1.
        Assert.Equal(-4 * 2 * 5 * 1920 / 1080f, s.Find("Scroll").transform.position.x, 1);
    }

    [Fact]
    public void TappingALevelOpensTheGameWithItsMap()
    {
        using var s = new Session();
        s.Tap(s.Find("1"));
        Assert.Equal("game", Host.loadedLevel);
        Assert.Equal(1, global::Util.CURRENT_MAP);
        Assert.Equal(0, global::Util.CURRENT_WORLD);
        Assert.NotNull(s.Hero);
        Assert.Equal(new Vector2(1, 2), (Vector2)s.Hero.transform.position);
    }

    [Fact]
    public void ACopyOfTheTouchControllersRemovesItselfAndTheFirstOnesKeepWorking()
    {
        using var s = new Session();
        // A second object holding both controllers must not stop the first ones from handling the
        // tap.
        new GameObject("copy", typeof(TouchController), typeof(MultiTouchButtonController));
        s.Wait(0.1f);
        s.Tap(s.Find("1"));
        Assert.Equal("game", Host.loadedLevel);
    }

    [Fact]
    public void IndicatorCode02122UnlocksPages1To4()
    {
        using var s = new Session();
        foreach (int i in new[] { 0, 2, 1, 2, 3, 0, 2, 1, 2 })
            s.Tap(s.Find("indicator" + i));
        Assert.True(Locked(s, 1));
        // This tap completes 0 2 1 2 2, which opens pages 1 to 4.
        s.Tap(s.Find("indicator2"));
        s.Wait(0.1f);
        Assert.All(Enumerable.Range(1, 4), p => Assert.False(Locked(s, p)));
        s.Wait(1.5f);
        Assert.Equal(2, s.Find("Scroll").GetComponent<GenericScroll>().menuPosition);
        s.Tap(s.Find("37"));
        Assert.Equal("game", Host.loadedLevel);
        Assert.Equal(37, global::Util.CURRENT_MAP);
        Assert.Equal(2, global::Util.CURRENT_WORLD);
    }

    [Fact]
    public void BackKeyOpensTheExitPromptCancelClosesItExitQuits()
    {
        using var s = new Session();
        s.Run("back");
        Assert.NotNull(s.Find("exitMenu(Clone)"));
        s.Run("click cancel");
        Assert.Null(s.Find("exitMenu(Clone)"));
        // A second back press closes the prompt that the first one opened.
        s.Run("back", "back");
        Assert.Null(s.Find("exitMenu(Clone)"));
        s.Run("back", "click exit");
        Assert.True(Host.quit);
        Assert.Contains("Flurry: session ended", s.Out);
    }

    [Fact]
    public void EditorButtonOpensTheEditor()
    {
        using var s = new Session();
        s.Tap(s.Find("EditorButton"));
        Assert.Equal("editor", Host.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("EDITOR_EVER_ENTERED"));
        Assert.Contains("Flurry: event EnterEditor", s.Out);
    }
}
