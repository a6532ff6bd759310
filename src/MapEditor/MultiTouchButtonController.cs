using UnityEngine;
using System.Collections.Generic;

namespace MapEditor
{
	public class MultiTouchButtonController:MonoBehaviour
	{
		// Distancia máxima del rayo que checkea la colisión con los botones
		private const float RAYCAST_MAX_DISTANCE = 999.0f;

		// Capa en la que se deben hacer las colisiones para poder tocar los botones
		public LayerMask buttonLayer;

		public static MultiTouchButtonController instance = null;

		// El botón solo envía la señal de soltar dentro cuando el desplazamiento es menor a este margen
		private static float MOVEMENT_ERROR = 0.05f * Screen.width + 0.05f * Screen.height;

		// Dirección del rayo que checkea la colisión con los botones
		private static Vector3 RAYCAST_DIRECTION = new Vector3 (0, 0, 1);

		public bool checkPressing {
			get;
			set;
		}

		private List<ButtonSeleced> listButtonsPressed;

		// Use this for initialization
		void Awake ()
		{
			// Only the first controller registers; any later copy destroys its whole GameObject.
			if (instance == null) {
				listButtonsPressed = new List<ButtonSeleced> ();
				instance = this;
			} else {
				Destroy (gameObject);
			}
	
		}
	
		void Update ()
		{
			
			// newTouches needs the touch count to grow and loseTouches needs it to shrink, so they
			// are never both set; the held check runs only on frames where neither is set.
			if (TouchController.instance.newTouches != null) {
				// Counts only fingers that started this frame, not all fingers on screen.
				bool multitouch = TouchController.instance.newTouches.Length > 1;

				foreach (Touch touch in TouchController.instance.newTouches) {
					fingerDown (touch.position, touch.fingerId, multitouch);
				}
			} else if (TouchController.instance.loseTouches != null) {

				bool multitouch = TouchController.instance.loseTouches.Length > 1;

				foreach (Touch touch in TouchController.instance.loseTouches) {
					fingerUp (touch.position, touch.fingerId, multitouch);
				}

			} else if (checkPressing && Input.touches != null) {
				bool multitouch = Input.touches.Length > 1;
				foreach (Touch touch in Input.touches) {
					fingerPressing (touch.position, touch.fingerId, multitouch);
				}
			}
		}

		private void fingerPressing (Vector2 pos, int fingerId, bool multitouch)
		{
			// Ray from the touch's world point along +z, hitting only colliders on buttonLayer.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);

			// Hubo una colisión con el botón
			if (hit) {
				ButtonSeleced buttonSelected;
				buttonSelected.button = hit.collider.gameObject;
				buttonSelected.fingerId = fingerId;
				buttonSelected.touchPosition = pos;

				Button b = buttonSelected.button.GetComponent<Button> ();
				// During a multi-finger event only buttons that allow multitouch get the message;
				// objects without a Button component are skipped then.
				if (!multitouch || (b && b.allowMultitouch))
					buttonSelected.button.SendMessage ("buttonPressing", fingerId, SendMessageOptions.DontRequireReceiver);
				
			}
		}

		private void fingerDown (Vector2 pos, int fingerId, bool multitouch)
		{
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);
			// Hubo una colisión con el botón
			if (hit) {
				ButtonSeleced buttonSelected;
				buttonSelected.button = hit.collider.gameObject;
				buttonSelected.fingerId = fingerId;
				buttonSelected.touchPosition = pos;

				listButtonsPressed.Add (buttonSelected);


				Button b = buttonSelected.button.GetComponent<Button> ();
				if (!multitouch || (b && b.allowMultitouch))
					buttonSelected.button.SendMessage ("buttonDown", fingerId, SendMessageOptions.DontRequireReceiver);
			}
		}

		private void fingerUp (Vector2 pos, int fingerID, bool multitouch)
		{
			ButtonSeleced buttonSelected;

			// Buscar si el botón está entre los que tenía seleccionados
			int indexButton = listButtonsPressed.FindIndex (xx => xx.fingerId == fingerID);

			if (indexButton == -1) { // Si es -1 el botón no estaba seleccionado, salir
				return;
			}

			buttonSelected = listButtonsPressed [indexButton];
			listButtonsPressed.RemoveAt (indexButton);

			// The button may have been destroyed while held; Unity's null check skips it then.
			if (buttonSelected.button)
				buttonSelected.button.SendMessage ("buttonUp", SendMessageOptions.DontRequireReceiver);

			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);

			// buttonUp is already sent; buttonUpInside further needs the release over the same
			// object.
			if (!hit)
				return;

			if (buttonSelected.fingerId == fingerID && hit.collider.gameObject == buttonSelected.button) {
				Button b = buttonSelected.button.GetComponent<Button> ();
				if (!multitouch || (b && b.allowMultitouch)) {
					Vector2 delta = pos - buttonSelected.touchPosition;
					// Movement is measured from where the finger came down on the button, in
					// screen pixels.
					if (delta.magnitude < MOVEMENT_ERROR)
						buttonSelected.button.SendMessage ("buttonUpInside", fingerID, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		/// <summary>
		/// Clears the singleton, when it is this controller, so a new controller can register.
		/// </summary>
		private void OnDestroy ()
		{
			if (instance == this)
				instance = null;
		}

		/// <summary>
		/// Records which button a finger came down on and where.
		/// </summary>
		private struct ButtonSeleced
		{
			public GameObject button;
			public int fingerId;
			public Vector2 touchPosition;
		}

	}
}
