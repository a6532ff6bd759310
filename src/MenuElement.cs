/*
 * One level tile. On start it shows its map's diamond count and adds that count to the menu
 * counter. setLocked tints the panel green by diamond count and fades every part to 0.3 alpha when
 * locked.
 */
using UnityEngine;

public class MenuElement : MonoBehaviour {

	public int numMap;

	public TextMesh levelText;
	public TextMesh diamondText;
	public SpriteRenderer gem;
	public SpriteRenderer panel;
	
	void Start () {
		
		// MenuController.instance must already be set, which its Awake does.
		int numDiamonds = Data.getMapDiamonds (numMap);
		diamondText.text = numDiamonds.ToString();
		MenuController.instance.addDiamondToCounter (numDiamonds);
	}
	
	public void setLocked (bool locked) {
		
		int numDiamonds = Data.getMapDiamonds (numMap);
		
		Color c = Color.black;
		// Green rises with diamonds: 0 gives 141/255 ≈ 0.55 and 40 gives 256/255.
		c.g = (141 + numDiamonds/40f * 115) / 255f;
		c.a = locked ? 0.3f : 1;
		panel.color = c;
		
		Color c2 = Color.black;
		c2.a = (226 + numDiamonds) / 255f;
		c2.a = locked ? 0.3f : 1;
		levelText.color = c2;
		
		Color c3 = Color.white;
		c3.a = locked ? 0.3f : 1;
		
		// The tile's own sprite gets the same tint as the panel.
		GetComponent<SpriteRenderer>().color = c;
		levelText.color = c2;
		diamondText.color = c2;
		gem.color = c3;
	}
}
