/*
 * Builds a solid rectangular block of tiles from the map loaded by MapLoader. init must be called
 * with the top-left tile (x, y) and a size w×h. It scales the object to w×h, centres it over those
 * tiles, and creates one sprite child per tile. Each tile's grass frame is picked from which of
 * its four neighbours in the map are 'G'. Start then adds a BoxCollider2D and moves the object to
 * the "scene" layer.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    private char[,] map;

    void Start()
    {
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.layer = LayerMask.NameToLayer("scene");
    }

    public void init(int x, int y, int w, int h)
    {
        map = MapLoader.instance.map;
        transform.localScale = new Vector3(w, h, 1);
        // Here is an example. With x=2, y=5, w=3, h=2 the centre is (2+1.5-0.5, 5-1+0.5) = (3,
        // 4.5), which is the middle of tile columns 2..4 and rows 5..4.
        transform.position = new Vector3(x + w / 2.0f - 0.5f, y - h / 2.0f + 0.5f, 0);
        // The sprite sheet depends on Util.CURRENT_WORLD. The indices returned by getGrassFrame (0
        // to 10) must exist in it.
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Elements/Grass/grass " + Util.CURRENT_WORLD);
        // Rows run downward from y to y-h+1, and columns run rightward from x to x+w-1, so map y
        // grows upward.
        for (int i = y; i > y - h; i--)
        {
            for (int j = x; j < x + w; j++)
            {
                GameObject child = new GameObject(j + " - " + i);
                child.transform.parent = transform;
                SpriteRenderer sr = child.AddComponent<SpriteRenderer>();
                sr.sprite = sprites[getGrassFrame(j, i)];
                child.transform.position = new Vector3(j, i, 0);
            }
        }
    }


    /// <summary>
    /// The frame depends only on grass neighbours. Grass above and below gives 4 whatever the sides
    /// are. Grass only to the left gives 8. No grass neighbour gives 0.
    /// </summary>
    private int getGrassFrame(int x, int y)
    {
        if (isGrassTop(x, y))
        {
            if (isGrassBot(x, y))
            {
                return 4;
            }
            else
            {
                if (isGrassRight(x, y))
                {
                    return isGrassLeft(x, y) ? 4 : 5;
                }
                else
                {
                    return isGrassLeft(x, y) ? 6 : 10;
                }
            }
        }
        else if (isGrassBot(x, y))
        {
            if (isGrassRight(x, y))
            {
                return isGrassLeft(x, y) ? 2 : 1;
            }
            else
            {
                return isGrassLeft(x, y) ? 3 : 9;
            }
        }
        else if (isGrassRight(x, y))
        {
            return isGrassLeft(x, y) ? 2 : 7;
        }
        else
        {
            return isGrassLeft(x, y) ? 8 : 0;
        }
    }

    private bool isGrassTop(int x, int y)
    {
        // Cells outside the map count as not grass, so tiles on the map border get the open-edge
        // frames.
        if (y + 1 >= map.GetLength(1))
            return false;
        return map[x, y + 1] == 'G';
    }

    private bool isGrassBot(int x, int y)
    {
        if (y - 1 < 0)
            return false;
        return map[x, y - 1] == 'G';
    }

    private bool isGrassRight(int x, int y)
    {
        if (x + 1 >= map.GetLength(0))
            return false;
        return map[x + 1, y] == 'G';
    }

    private bool isGrassLeft(int x, int y)
    {
        if (x - 1 < 0)
            return false;
        return map[x - 1, y] == 'G';
    }
}
