/*
 * Tracks up to two touches each frame and turns a two-finger pinch into a per-frame scale delta.
 * Positions are stored normalized, with y flipped so the top of the screen is 0. A pinch starts on
 * the first frame with exactly two touches, which records their distance. Each later frame sets
 * scale to the change in distance since the frame before, and scaling stops as soon as the count
 * is not two.
 */
using UnityEngine;

namespace MapEditor
{
	public class EditorControls:MonoBehaviour
	{
	
		public int numTouches;
	
		public Vector2[] posicion = new Vector2[MAX_TOUCHES];
	
		public float scale {
			get {
				return _scale;
			}
		}
	
		public bool scaling {
			get {
				return _scaling;
			}
		}

		private const int MAX_TOUCHES = 2;

		private float _scale;
		private bool _scaling;
		private float _distanceAnt;
	
		private Vector2 lastTouchLocation1, lastTouchLocation2;

		private float _pixelInches;
		
		void Awake ()
		{
			// Square root of the screen's pixel area, used as a divisor so pinch distances stay
			// comparable across resolutions; 1920x1080 gives 1440.
			_pixelInches = Mathf.Sqrt (Screen.width * Screen.height);
		}

		void Update ()
		{
			numTouches = Input.touchCount;
		
			int i = 0;
			foreach (Touch touch in Input.touches) {
				if (i >= MAX_TOUCHES)
					break;
			
				posicion [i].x = touch.position.x / Screen.width;
				posicion [i].y = 1 - touch.position.y / Screen.height;

				i++;
			}
		
			if (numTouches != MAX_TOUCHES) {
				_scaling = false;
			}
		
			if (numTouches == MAX_TOUCHES) {
				if (!_scaling) {
					_scaling = true;
					// The first pinch frame has no earlier distance to compare, so scale stays 0
					// there.
					_scale = 0f;

					Touch firstTouch = Input.touches [0];
					Touch secondTouch = Input.touches [1];
									
					lastTouchLocation1 = new Vector2 (firstTouch.position.x, Screen.height - firstTouch.position.y) / _pixelInches;
					lastTouchLocation2 = new Vector2 (secondTouch.position.x, Screen.height - secondTouch.position.y) / _pixelInches;
					_distanceAnt = Vector2.Distance (lastTouchLocation1, lastTouchLocation2);
				} else {

					Touch firstTouch = Input.touches [0];
					Touch secondTouch = Input.touches [1];

					Vector2 nuevaPosicion1 = new Vector2 (firstTouch.position.x, Screen.height - firstTouch.position.y) / _pixelInches;
					Vector2 nuevaPosicion2 = new Vector2 (secondTouch.position.x, Screen.height - secondTouch.position.y) / _pixelInches;
				
					float nuevaDistancia = Vector2.Distance (nuevaPosicion1, nuevaPosicion2);
					_scale = nuevaDistancia - _distanceAnt;
					_distanceAnt = nuevaDistancia;
					
					lastTouchLocation1 = nuevaPosicion1;
					lastTouchLocation2 = nuevaPosicion2;
				}
			} else {
				_scaling = false;
			}
		}
	
	}
	

}
