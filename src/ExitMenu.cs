/*
 * Exit confirmation dialog: cancel removes the dialog, and exit quits the application.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour {
	void Awake () {
		Canvas canvas = GetComponentInChildren<Canvas> ();
		// The dialog is instantiated at runtime, so its canvas is bound to the main camera here.
		canvas.worldCamera = Camera.main;
	}

	public void cancelClick () {
		Destroy (gameObject);
	}

	public void exitClick () {
		Application.Quit ();
	}
}
