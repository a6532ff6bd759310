/*
 * Holds map tile codes, the component type each tile spawns, and per-map and per-world gem totals
 * kept in PlayerPrefs. Maps are numbered from 1 in worlds of 18, and each world total is the sum
 * of its maps' best scores.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tile codes; value 3 is skipped, so hero is 4.
/// </summary>
public enum EMapTile {
    nothing,
    solid,
    grass,
    hero = 4,
    spike,
    coin,
    brick,
    door,
    bettle,
    box,
    spring,
    cannon,
    bee,
    spikeLeft,
    spikeRight,
    spikeTop,
    brickCoin,
    kong,
    walkBrick,
    turtle,
    switchB,
    Lock,
    bird
}
public class Data {
    static Dictionary<int, string> dicGemPath = new Dictionary<int, string>{
        {0, "Sprites/Elements/Coins/coinA"},
        {1, "Sprites/Elements/Coins/coinB"},
        {2, "Sprites/Elements/Coins/coinC"},
        {3, "Sprites/Elements/Coins/coinD"},
        {4, "Sprites/Elements/Coins/coinE"}
    };

    /// <summary>
    /// nothing and solid have no entry here, so looking them up throws.
    /// </summary>
    public static Dictionary<EMapTile, System.Type> dicMapTileTypeOf = new Dictionary<EMapTile, System.Type> {
        { EMapTile.grass, typeof (Block)},
        { EMapTile.hero, typeof (Hero)},
        { EMapTile.spike, typeof (Spike)},
        { EMapTile.spikeLeft, typeof (SpikeLeft)},
        { EMapTile.spikeTop, typeof (SpikeTop)},
        { EMapTile.spikeRight, typeof (SpikeRight)},
        { EMapTile.coin, typeof (Coin)},
        { EMapTile.brick, typeof (Brick)},
        { EMapTile.door, typeof (Door)},
        { EMapTile.bettle, typeof (Bettle)},
        { EMapTile.box, typeof (Box)},
        { EMapTile.spring, typeof (Spring)},
        { EMapTile.cannon, typeof (Cannon)},
        { EMapTile.bee, typeof (Bee)},
        { EMapTile.brickCoin, typeof (BrickCoin)},
        { EMapTile.kong, typeof (Kong)},
        { EMapTile.walkBrick, typeof (WalkBrick)},
        { EMapTile.turtle, typeof (Turtle)},
        { EMapTile.switchB, typeof (Switch)},
        { EMapTile.Lock, typeof (Lock)},
        { EMapTile.bird, typeof (Bird)}
    };

    public static int getMapDiamonds(int numMap) {
        return PlayerPrefs.GetInt("DIAMONDS_MAP_" + numMap);
    }

    public static void setMapDiamonds(int numMap, int numDiamonds) {
        // Keeps only the best score; an unset key reads as 0.
        if (numDiamonds <= PlayerPrefs.GetInt("DIAMONDS_MAP_" + numMap))
            return;
        PlayerPrefs.SetInt("DIAMONDS_MAP_" + numMap, numDiamonds);
        // Maps 1 to 18 fall in world 0; map 19 gives (19 - 1) / 18 = 1.
        int numWorld = (numMap - 1) / 18;
        updateWorldGems(numWorld);
    }

    public static int getWorldDiamonds(int numWorld) {
        return PlayerPrefs.GetInt("DIAMONDS_WORLD_" + numWorld);
    }

    public static void updateWorldGems(int numWorld) {
        int numDiamonds = 0;
        // World 1 sums maps 19 through 36.
        for (int map = numWorld * 18 + 1; map < numWorld * 18 + 19; map++)
            numDiamonds += getMapDiamonds(map);
        PlayerPrefs.SetInt("DIAMONDS_WORLD_" + numWorld, numDiamonds);
    }

    public static Sprite getGemSprite(int numWorld) {
        // The world number must be 0 to 4, and the sprite sheet at that path needs at least ten
        // sprites, since index 9 is taken.
        return Resources.LoadAll<Sprite>(dicGemPath[numWorld])[9];
    }
}
