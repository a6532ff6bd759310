/*
 * Singleton kept across scenes that holds the store platform chosen in the Inspector; Ads reads it
 * in Start to pick the ad unit.
 */
using UnityEngine;

public class GeneralProperties : MonoBehaviour {
    public static GeneralProperties instance;
    public enum EPlatform {unknown, googlePlay, amazon};
    public EPlatform platform;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        transform.parent = null;
    }

}
