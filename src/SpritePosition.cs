/*
 * Snaps the object once to an edge, corner or centre of the main camera's orthographic view, then
 * removes this component. The view's half-extents come from orthographicSize and the screen aspect
 * ratio. The object's own half-size (its scale, times its sprite's bounds when basedOnSprite) and
 * margin keep it inside that edge. Positions are absolute world values, since the camera's
 * position is not added.
 */
using System.Linq;
using UnityEngine;


public class SpritePosition : MonoBehaviour
{
	public enum EPosition
	{
		center,topLeft, topRight, downRight, downLeft, topCenter, downCenter, middleRight, middleLeft
	};

	public Vector2 margin;
	public EPosition position;
	public bool basedOnSprite = true;

	// Use this for initialization
	void Start ()
	{
		applyPosition ();
	}

	public void applyPosition ()
	{
		Vector3 v = transform.position;
		// verAux and horAux are -1 for the top or right, 1 for the bottom or left, and 0 for the
		// centre line. center keeps both at 0.
		int verAux = 0, horAux = 0;
		switch (position) {
		case EPosition.topLeft:
			verAux = -1;
			horAux = 1;
			break;
		case EPosition.topRight:
			verAux = -1;
			horAux = -1;
			break;
		case EPosition.downRight:
			verAux = 1;
			horAux = -1;
			break;
		case EPosition.downLeft:
			verAux = 1;
			horAux = 1;
			break;
		case EPosition.topCenter:
			verAux = -1;
			horAux = 0;
			break;
		case EPosition.downCenter:
			verAux = 1;
			horAux = 0;
			break;
		case EPosition.middleLeft:
			verAux = 0;
			horAux = 1;
			break;
		case EPosition.middleRight:
			verAux = 0;
			horAux = -1;
			break;
		}
		
		float width = transform.localScale.x/2;
		float height = transform.localScale.y/2;

		if (basedOnSprite) {
			Sprite s = GetComponent<SpriteRenderer> ().sprite;
			width *= s.bounds.size.x;
			height *= s.bounds.size.y;
		}
		// For example, with orthographicSize 5, half height 0.5 and margin.y 0.2, topLeft gives y
		// = (-5 + 0.7) × -1 = 4.3, which is 0.7 below the top edge.
		v.y = (-Camera.main.orthographicSize + height + margin.y) * verAux;
		// The half width of the view is orthographicSize times width/height. On a 16:9 screen with
		// size 5 that is about 8.89.
		v.x = (-Camera.main.orthographicSize * ((float)Screen.width/Screen.height) + width + margin.x) * horAux;
		// On a centred axis the formula gives 0, so the margin is added as a plain offset instead.
		if (horAux == 0)
			v.x += margin.x;
		if (verAux == 0)
			v.y += margin.y;
		transform.position = v;
		// The component removes itself, so the position is applied only once. It is not kept up to
		// date if the screen or camera changes later.
		Destroy (this);
	}
}
