/*
 * Builds a per-frame diff of touches by fingerId. Update compares the current Input.touches with
 * the snapshot taken in the previous LateUpdate. This gives the touches that appeared (newTouches)
 * and the ones that ended (loseTouches), each null when the count did not grow or shrink. Only one
 * instance is kept; later ones destroy their GameObject.
 */
using UnityEngine;
using System;
namespace MapEditor
{
	public class TouchController:MonoBehaviour
	{
		public static TouchController instance;

		public Touch[] lastTouches {
			get;
			set;
		}

		public Touch[] newTouches {
			get;
			set;
		}

		public Touch[] loseTouches {
			get;
			set;
		}

		void Awake ()
		{
			if (instance != null) {
				Destroy (this.gameObject);
				return;
			}
			instance = this;
			lastTouches = Input.touches;
		}

		void Update ()
		{
			// Las nuevas tuchadas que han ocurrido
			newTouches = getNewTouches ();
			
			// Las tuchadas que acaban de ser liberadas
			loseTouches = getLoseTouches ();
		}

		private Touch[] getNewTouches ()
		{
			// Only a rise in the count is detected, so if one finger lifts and another lands in
			// the same frame, the counts match and null is returned.
			int diff = Input.touches.Length - lastTouches.Length;

			if (diff <= 0)
				return null;

			Touch[] nTouches = new Touch[diff];
			int i = 0;
			foreach (Touch touch in Input.touches) {
				if (i >= diff)
					break;
				if (!Array.Exists (lastTouches, x => {
					return x.fingerId == touch.fingerId;
				})) {
					nTouches [i++] = touch;
				}
			}
			
			return nTouches;
		}

		private Touch[] getLoseTouches ()
		{
			
			int diff = lastTouches.Length - Input.touches.Length;
			
			if (diff <= 0)
				return null;
			
			Touch[] lTouches = new Touch[diff];
			int i = 0;
			foreach (Touch lastTouch in lastTouches) {
				if (i >= diff)
					break;

				if (!Array.Exists (Input.touches, x => {
					return x.fingerId == lastTouch.fingerId;
				})) {
					
					lTouches [i++] = lastTouch;
					
				}
					
			}
			
			return lTouches;
		}

		public static Vector2 getFingerPosition (int fingerID, out bool error)
		{
			int index = Array.FindIndex (Input.touches, x => x.fingerId == fingerID);

			// Sets error true and returns zero when no current touch has that fingerId.
			if (error = (index == -1)) {
				return Vector2.zero;
			}
			
			return Input.touches [index].position;
			
		}

		void OnDestroy ()
		{
			if (instance == this)
				instance = null;
		}
		
		void LateUpdate ()
		{
			lastTouches = Input.touches;
		}
		
	}
}
