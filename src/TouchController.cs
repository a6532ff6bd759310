/*
 * A singleton that reports which touches started and ended this frame by comparing Input.touches
 * with a snapshot taken in the previous frame's LateUpdate, matching on fingerId. Update fills
 * newTouches and loseTouches for other scripts to read. Each array is null when the touch count
 * did not grow or shrink. getFingerPosition looks up a live finger's current position and flags an
 * error when that finger is no longer down.
 */
using System;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public static TouchController instance;
    
    public Touch[] lastTouches { get; set; }
    public Touch[] newTouches { get; set; }
    public Touch[] loseTouches { get; set; }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        lastTouches = Input.touches;
    }

    void Update()
    {
        newTouches = getNewTouches();
        loseTouches = getLoseTouches();
    }

    private Touch[] getNewTouches()
    {
        // Only the change in count is reported. If one finger lifts and another lands in the same
        // frame, both arrays are null. If last frame had fingers A and B and now C, D and E are
        // down, num is 1, so only C is reported.
        int num = Input.touches.Length - lastTouches.Length;
        if (num <= 0)
            return null;
        Touch[] touchArray = new Touch[num];
        int i = 0;
        foreach (Touch touch in Input.touches)
        {
            if (i >= num)
                break;
            if (!Array.Exists(lastTouches, x => x.fingerId == touch.fingerId))
            {
                touchArray[i++] = touch;
            }
        }
        return touchArray;
    }

    private Touch[] getLoseTouches()
    {
        int num = lastTouches.Length - Input.touches.Length;
        if (num <= 0)
            return null;
        Touch[] touchArray = new Touch[num];
        int i = 0;
        foreach (Touch lastTouch in lastTouches)
        {
            if (i >= num)
                break;
            if (!Array.Exists(Input.touches, x => x.fingerId == lastTouch.fingerId))
            {
                touchArray[i++] = lastTouch;
            }
        }
        return touchArray;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void LateUpdate()
    {
        // The snapshot is taken after every Update has run, so all scripts this frame compare
        // against the same previous set.
        lastTouches = Input.touches;
    }

    public static Vector2 getFingerPosition(int fingerID, out bool error)
    {
        int index = Array.FindIndex(Input.touches, x => x.fingerId == fingerID);
        // The assignment sets the out flag as part of the test. A missing finger yields
        // Vector2.zero with error true.
        if (error = (index == -1))
            return Vector2.zero;
        return Input.touches[index].position;
    }
}
