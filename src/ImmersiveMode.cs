using UnityEngine;

/// <summary>
/// Enables Android immersive full screen once per app run.
/// </summary>
public class ImmersiveMode : MonoBehaviour {

    private static bool immersiveActive;
	// Use this for initialization
	void Awake () {
        // The static flag makes later copies in reloaded scenes remove this component, as below.
        if (immersiveActive) {
            Destroy(this);
            return;
        }
        immersiveActive = true;
        Screen.fullScreen = true;

        belsadexImmersive();
        // Only the component is removed, not its GameObject.
        Destroy(this);
	}
	
    void belsadexImmersive() {
        AndroidJavaClass immersiveClass = new AndroidJavaClass("es.belsadex.ImmersiveMode");
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        using (playerClass) {
            using (activityContext) {
                immersiveClass.CallStatic("activateImmersiveMode", activityContext);
            }
        }                 
    }
}
