/*
 * Persistent singleton holding a pinch-practice score in PlayerPrefs. Pinching raises it, and each
 * loaded map caps it at 0.4 and lowers it by 0.02. From map 11 on, a score of 0 opens the zoom
 * tutorial screen.
 */
using UnityEngine;

public class ZoomTutorial : MonoBehaviour {

	static ZoomTutorial instance;
	float value;
	
	void Awake(){ 
		// Copies created by scene reloads are destroyed, so only the first instance persists.
		if (instance != null) {
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad (gameObject);

		value = PlayerPrefs.GetFloat ("ZOOM_TUTORIAL");
	}

	public static void loadMap (int numMap) {
		if (instance ==	null) {
			return;
		}
		
		// Showing the tutorial adds 0.1, so about 0.08 is stored. Without pinching it then takes
		// roughly five more maps to reach 0 again.
		if (numMap >= 11 && instance.value <= 0) {
			showTutorialScreen();
		}

		// The cap means at most about 20 maps (0.4 / 0.02) pass before the tutorial can reappear,
		// however much the player pinched.
		if (instance.value > 0.4f) {
			instance.value = 0.4f;
		}
		instance.value -= 0.02f;
		instance.value = Mathf.Clamp (instance.value, 0, 2f);
		
		PlayerPrefs.SetFloat ("ZOOM_TUTORIAL", instance.value);
	}

	public static void scaling (float value) {
		// The sign is dropped, so pinching in or out both count; instance must exist.
		instance.value += Mathf.Abs(value);
	}

	static void checkZoomTutorial () {

	}

	static void showTutorialScreen () {
		instance.value += 0.1f;
		GameObject obj = Resources.Load<GameObject> ("Prefabs/Menu/ZoomTutorialScreen");
		obj = (GameObject)Instantiate (obj);
	}

	void OnDestroy () {
		// Saving on destroy keeps the score from any pinching since the last map load.
		if (instance == this)
			PlayerPrefs.SetFloat ("ZOOM_TUTORIAL", value);
	}
}
