/*
 * One world's page of 18 level tiles in a 6×3 grid. Start positions the tiles for the current
 * screen width, then locks or unlocks them depending on the previous world's diamonds. Locking
 * strips each tile's Button and collider and adds a padlock; forceUnlockWhenBlocked removes the
 * padlock and rebuilds them.
 */
using UnityEngine;

public class MenuPage : MonoBehaviour {
	
	public int numPage;
	
	public const int WIDTH = 6;
	public const int HEIGHT = 3;
	

	/// <summary>
	/// Row 0 sits at y 0.7, and each further row is 1 unit lower.
	/// </summary>
	const float START_POS_Y = 0.7f;
	const float MARGIN_Y = 1f;

	public GameObject padlockObj;
	public GameObject[] menuElements;

	void Start () {
		updatePositions ();
		if (isLocked ()) {
			lockPage();
		} else {
			unlockPage();
		}
	}
	
	void lockPage () {
		foreach (GameObject elem in menuElements) {
			MenuElement menuElement = elem.GetComponent<MenuElement>();
			
			menuElement.setLocked(true);
			
			// Without its Button and collider a tile can't be clicked; forceUnlockWhenBlocked adds
			// them back.
			Destroy (menuElement.GetComponent<Button>());
			Destroy (menuElement.collider2D);
		}
		
		padlockObj = Resources.Load<GameObject> ("Prefabs/Menu/padlock");
		padlockObj = (GameObject)Instantiate (padlockObj);
		padlockObj.transform.parent = gameObject.transform;
		
		padlockObj.transform.localPosition = new Vector3(0, -0.3f, -1);
		// The padlock shows the previous world's gem, whose diamonds gate this page.
		padlockObj.transform.Find ("gem").GetComponent<SpriteRenderer>().sprite = Data.getGemSprite (numPage-1);
	}
	
	public void unlockPage () {
		foreach (GameObject elem in menuElements) {
			MenuElement menuElement = elem.GetComponent<MenuElement>();
			
			menuElement.setLocked(false);
		}
	}
	
	public bool isLocked () {
		// Page 0 is never locked. Page n unlocks at 300 diamonds in world n − 1, so 299 keeps it
		// locked.
		if (numPage == 0) {
			return false;
		}
		return Data.getWorldDiamonds(numPage-1) < 300;
	}
	
	public void updatePositions () {
		float cameraSizeH = Camera.main.orthographicSize * Screen.width / Screen.height * 2f;
		
		// The screen width is split into 7 slots, with columns at slots 1 to 6 from the left edge.
		// A 14-unit width gives x = −5, −3 … 5, leaving one slot of margin on each side.
		float elementSize = cameraSizeH / 7f;
		float startPosX = -cameraSizeH/2 + elementSize;
		
		for (int i = 0; i < 18; i++) {
			
			int y = i/WIDTH;
			int x = i - y * WIDTH;
			
			Vector3 pos = Vector3.zero;
			pos.x = startPosX + elementSize * x;
			pos.y = START_POS_Y - y * (MARGIN_Y);

			// Stops early when fewer than 18 elements are assigned.
			if (i >= menuElements.Length) {
				break;
			}
			menuElements[i].transform.localPosition = pos;
		}
	}

	public void forceUnlockWhenBlocked () {
		// Finds the padlock by the name Instantiate gave it.
		Transform padlock = transform.FindChild ("padlock(Clone)");
		if (padlock) {
			Destroy (padlock.gameObject);
		}

		foreach (GameObject elem in menuElements) {
			MenuElement menuElement = elem.GetComponent<MenuElement>();
			
			menuElement.setLocked(false);
			// Expects tiles already stripped by lockPage; Hack only calls this on locked pages.
			Button button = menuElement.gameObject.AddComponent<Button>();
			menuElement.gameObject.AddComponent<BoxCollider2D>();
			button.message = "clickGame";
			button.listener = MenuController.instance.gameObject;
			// Rewires each tile to MenuController.clickGame with its own map number.
			button.intParameters = new int[]{menuElement.numMap };
		}
	}
}
