/*
 * Level-select controller. It lays the pages side by side, one screen width apart, and lays them
 * out again when Screen.width changes. It also toggles an exit dialog on the back button, starts
 * levels, and forwards indicator taps to scrolling and to Hack.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	
	/// <summary>
	/// Being static, this survives scene reloads, so the interstitial ad shows on every menu entry
	/// after the first in a session.
	/// </summary>
	public static bool firstTime = true;


	public static MenuController instance;

	public MenuPage[] pages;

	public MenuCounter menuCounter;
	public MenuScroll menuScroll;
	GameObject _exitMenu;
	int width;
	public UnityEngine.UI.Text title;

	void Awake () {
		instance = this;
	}
	
	void Start () {
		setPagesWidth ();
		if (!firstTime) {
			Ads.showInterstitial();
		} else {
			firstTime = false;
		}
		
		// Title font grows with aspect ratio: at 16:9, round(68·1.78) − 20 = 101.
		title.fontSize = Mathf.RoundToInt (68f * Screen.width/Screen.height) - 20;
	}

	public void readjustSize () {
		setPagesWidth ();
	}

	void setPagesWidth () {
		// The stored width lets Update detect a rotation or resize.
		width = Screen.width;
		float pageWidth = Camera.main.orthographicSize * Screen.width / Screen.height * 2f;
		for (int i = 0; i < pages.Length; i++) {
			Vector3 pos = Vector3.zero;
			// Page i sits i camera widths to the right. MenuScroll then shifts the strip by the
			// same distance per page, refreshed right after this loop.
			pos.x = i * pageWidth;
			pages[i].transform.localPosition = pos;
		}
		menuScroll.updateTabsDistance();
	}
	
	void clickGame (int level) {
		Util.CURRENT_MAP = level;
		// Levels are 1-based with 18 per world: level 18 is world 0 and level 19 is world 1.
		Util.CURRENT_WORLD = (level - 1) / 18;
		
		Application.LoadLevel ("game");
	}
	
	public void addDiamondToCounter (int numDiamonds) {
		menuCounter.addDiamonds (numDiamonds);
	}
	
	void Update () {
		if (Util.clickBackButton ()) {
			// Back toggles the dialog: one press spawns it and the next destroys it. If ExitMenu's
			// cancel destroys it instead, the field compares equal to null, so the next press
			// spawns a new one.
			if (_exitMenu == null) {
				_exitMenu = Resources.Load<GameObject> ("Prefabs/Menu/exitMenu");
				_exitMenu = (GameObject)Instantiate (_exitMenu);
			} else {
				Destroy (_exitMenu);
			}
		}
		if (width != Screen.width) {
			setPagesWidth ();
		}
	}

	void OnDestroy () {
		instance = null;
	}

	void indicatorTouch (int num) {
		menuScroll.GetComponent<GenericScroll>().scrollToMenu(num);
		// Hack.instance tests false once that component is gone.
		if (Hack.instance) {
			Hack.instance.hack (num);
		}
	}
}
