/*
 * Plays short sounds through an Android plugin object reached over JNI, kept alive across scenes
 * as a singleton. Each file path is registered with the plugin once, and the id it returns is
 * cached. Play registers paths that were not loaded beforehand on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

    public static AudioManager instance;

    AndroidJavaObject activityContext = null;
    AndroidJavaObject audioBypassInstance = null;

    /// <summary>
    /// Plugin sound id for each registered path; initAndroid rebuilds it empty, so ids from before
    /// Reset are forgotten.
    /// </summary>
    Dictionary<string, int> soundIdDic;

    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
        initAndroid();
    }

    private void initAndroid() {
        soundIdDic = new Dictionary<string, int>();
        using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            activityContext = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (AndroidJavaClass audioBypassClass = new AndroidJavaClass("com.faddensoft.androidaudiobypass.AudioBypass")) {
            audioBypassInstance = audioBypassClass.CallStatic<AndroidJavaObject>("createInstance", activityContext);
        }
    }

    void OnDestroy() {

        // Duplicates destroyed in Awake also run OnDestroy; this check keeps them from releasing
        // the active instance's plugin.
        if (instance != this) {
            return;
        }
        instance = null;
        if (audioBypassInstance != null) {
            Debug.Log("Shutting down SoundPool");
            audioBypassInstance.Call("destroy");
            audioBypassInstance = null;
        }
    }

    public static void LoadSound(string path) {
        int soundId;

        if (instance.soundIdDic.TryGetValue(path, out soundId))
            return;

        soundId = instance.RegisterSoundFile(path);

        instance.soundIdDic[path] = soundId;

    }

    public static void Play(string path, float volume = 1) {
        int soundId;

        if (instance.soundIdDic.TryGetValue(path, out soundId)) {
            instance.PlaySound(soundId, volume);
            return;
        }
        else {
            Debug.LogWarning ("Playind sound not loaded: " + path);
            soundId = instance.RegisterSoundFile(path);
            instance.soundIdDic.Add(path, soundId);
            instance.PlaySound(soundId, volume);
        }
    }

    /// <summary>
    /// Releases the plugin and creates a fresh one with an empty cache; later Play calls register
    /// each path again.
    /// </summary>
    public static void Reset() {
        Debug.Log("Shutting down SoundPool");
        instance.audioBypassInstance.Call("destroy");
        instance.initAndroid();
    }

    public int RegisterSoundFile(string soundFile) {
        if (audioBypassInstance == null) {
            // Returned when there is no plugin instance; callers cache it like any other id.
            return -1;
        }

        int soundId = audioBypassInstance.Call<int>("register", soundFile);
        Debug.Log("Registered " + soundFile + " as ID " + soundId);
        return soundId;
    }

    public void PlaySound(int soundId, float volume = 1) {
        if (audioBypassInstance == null) {
            return;
        }

        // The volume is passed twice, as both of the plugin's volume arguments; a result of -1
        // means playback failed.
        int streamId = audioBypassInstance.Call<int>("play", soundId, volume, volume, 1, 0, 1.0f);
        if (streamId == -1) {
            Debug.LogWarning("PlaySound id=" + soundId + " failed");
        }
    }
}
