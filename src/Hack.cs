/*
 * Watches the page-indicator taps that MenuController forwards. The sequence 0, 2, 1, 2, 2 unlocks
 * any locked pages 1 to 4 and then removes this component.
 */
using UnityEngine;

public class Hack : MonoBehaviour {
	public static Hack instance;
	int state;

	void Start () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	/// <summary>
	/// Each state accepts exactly one number, and anything else resets to state 0 without
	/// rechecking that tap as a first step. For example, 0, 0, 2 ends back at state 0.
	/// </summary>
	public void hack (int num) {
		switch (state) {
		case 0:
			if (num == 0) {
				state ++;
			} else {
				state = 0;
			}
			break;
		case 1:
			if (num == 2) {
				state ++;
			} else {
				state = 0;
			}
			break;
		case 2:
			if (num == 1) {
				state ++;
			} else {
				state = 0;
			}
			break;
		case 3:
			if (num == 2) {
				state ++;
			} else {
				state = 0;
			}
			break;
		case 4:
			if (num == 2) {
				unlock ();
				// Removing the component clears the static instance in OnDestroy, so
				// MenuController stops forwarding taps.
				Destroy(this);
			} else {
				state = 0;
				}
			break;
		}
	}

	public void unlock () {
		// Page 0 is skipped, and pages 1–4 are indexed directly, so pages needs at least five
		// entries.
		for (int i = 1; i < 5; i++) {
			unlockPage (MenuController.instance.pages[i]);
		}
	}

	void unlockPage (MenuPage menuPage) {
		// Pages that are already unlocked are skipped, so they don't get a second Button and
		// collider.
		if (!menuPage.isLocked()) {
			return;
		}
		menuPage.forceUnlockWhenBlocked ();
	}
}
