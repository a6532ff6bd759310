/*
 * Opening the editor logs an analytics event, counts the visit in PlayerPrefs and loads the
 * "editor" scene. Awake reads whether that count key exists yet.
 */
using UnityEngine;

public class EditorButton : MonoBehaviour {
	bool everEntered;

	void Awake () {
		everEntered = PlayerPrefs.HasKey ("EDITOR_EVER_ENTERED");
		if (everEntered) {
			return;
		}
		float time = 0;
		if (time > 100) {
			animateButton();
		}
	}

	void animateButton () {
		GetComponent<AnimatedButton> ().enabled = true;
	}

	void openEditor () {
		Flurry.logEvent("EnterEditor");
		// GetInt returns 0 for a missing key, so the first visit stores 1.
		PlayerPrefs.SetInt ("EDITOR_EVER_ENTERED", PlayerPrefs.GetInt ("EDITOR_EVER_ENTERED") + 1);
		Application.LoadLevel ("editor");
	}
}
