/*
 * Edit-time generator. Ticking generate rebuilds 18 level tiles from the Menu prefab as children,
 * numbered from startCount. Each tile gets its text, gem sprite and a Button wired to the
 * MenuController, and the sibling MenuPage then positions them.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets Update react to the inspector flag outside play mode.
/// </summary>
[ExecuteInEditMode]
public class MenuGenerator : MonoBehaviour {

	public GameObject [] menuElements;
	public bool generate;
	public int startCount;

	void Update () {
		if (!generate) {
			return;
		}
		// The flag is cleared first so one tick produces one rebuild.
		generate = false;

		destroyMenu ();
		GameObject obj = Resources.Load<GameObject> ("Prefabs/Menu/Menu");
		menuElements = new GameObject[18];
		for (int i = 0; i < 18; i++) {
			// Row and column in a 6-wide grid: i = 13 gives row 2, column 1 and number startCount
			// + 13.
			int j = i/MenuPage.WIDTH;
			int k = i - j*MenuPage.WIDTH;
			menuElements[i] = (GameObject)Instantiate (obj);
			GameObject obj2 = menuElements[i];
			int num = startCount + k + j*MenuPage.WIDTH;
			obj2.name = num.ToString ();
			Vector3 pos = Vector3.zero;
			pos.x = k;
			pos.y = j;
			obj2.transform.position = pos;
			obj2.transform.parent = transform;
			MenuElement elem = obj2.GetComponent<MenuElement>();
			elem.numMap = num;
			elem.levelText.text = num.ToString ();
			// The gem sprite is chosen by world, (num − 1) / 18, so map 19 uses world 1's gem.
			elem.gem.sprite = Data.getGemSprite ((num-1)/18);
			Button button = obj2.GetComponent<Button>();
			// The prefab's Button must already have at least one intParameters slot.
			button.intParameters[0] = num;
			button.listener = GameObject.Find ("MenuController");
		}
		// updatePositions then replaces the temporary grid positions set in the loop.
		GetComponent<MenuPage>().menuElements = menuElements;

		GetComponent<MenuPage> ().updatePositions ();
	}

	void destroyMenu () {
		foreach (Transform t in GetComponentsInChildren<Transform>()) {
			// The list includes this transform and all descendants. The root is kept, and the null
			// check skips grandchildren already destroyed along with their parent earlier in the
			// loop.
			if (t != null && t != transform) {
				DestroyImmediate(t.gameObject);
			}
		}
	}
}
