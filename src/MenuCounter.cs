/*
 * Shows a diamond total as "N x". addDiamonds accumulates into its own total, while setGems only
 * replaces the text and leaves that total unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuCounter : MonoBehaviour {

	public Text counterText;

	int numDiamonds;

	public Image gemSpriteImage;
	
	public void addDiamonds (int num) {
		numDiamonds += num;
		counterText.text = numDiamonds.ToString () + " x";
	}

	public void setGems (int num) {
		counterText.text = num.ToString () + " x";
	}
}
