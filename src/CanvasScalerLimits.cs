/*
 * Sets a RectTransform's uniform scale once at Start, so that its size relative to the physical
 * screen stays between the min and max ratios.
 */
using UnityEngine;

public class CanvasScalerLimits : MonoBehaviour {
	public float minSizeX = 0.5f;
	public float maxSizeX = 0.8f;
	public float minSizeY = 0.2f;
	public float maxSizeY = 0.8f;

	void Start () {
		updateLimits();
	}

	private void updateLimits(){
		// Falls back to 96 when Screen.dpi reports 0, so the division below still works.
		float dpi = Screen.dpi == 0 ? 96 : Screen.dpi;
		float width  = (Screen.width / dpi) * 25.4f;
		float height = (Screen.height / dpi) * 25.4f;
		RectTransform rect = GetComponent<RectTransform>();
		float x = rect.rect.width / width;
		float y = rect.rect.height / height;
		float scale = 1;
		if(x > maxSizeX){
			scale = maxSizeX / x;
		}
		if(y > maxSizeY){
			float aux = maxSizeY / y;
			scale = scale < aux ? scale : aux;
		}
		// Growing is only tried when no shrink happened; for example, x 0.25 with minSizeX 0.5
		// gives scale 2.
		if(scale == 1){
			if(x < minSizeX){
				scale = minSizeX / x;
			}
			if(y < minSizeY){
				float aux = minSizeY / y;
				scale = scale < aux ? aux : scale;
			}
		}
		rect.localScale = new Vector3(scale, scale, scale);
	}
}
