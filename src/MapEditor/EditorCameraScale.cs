using UnityEngine;
using System.Collections;

namespace MapEditor
{
	public class EditorCameraScale:MonoBehaviour
	{
		private const float INTERFACE_SIZE = 0.11f; // Tamaño de la interfaz
		public const float CAMERA_SCALE_MIN_ZOOM = 4.0f; // Nivel de zoom mínimo de la cámara

		public EditorGenerateMap editorGenerateMap;

		EditorControls controls;

		ScrollCamera scrollCamera;

		public PaletteController palettes;

		public float cameraScaleMaxZoom {
			get;
			set;
		}

		void Awake ()
		{
			controls = GetComponent<EditorControls> ();
			scrollCamera = GetComponent<ScrollCamera> ();
		}

		void Start ()
		{
			updateZoomLimits ();
		}

		// Actualiza el nivel de zoom máximo según el tamaño de la interfaz y el mapa cargado
		public void updateZoomLimits ()
		{
			float uiSize = EditorController.instance.paletteController.paintPaletteActive ? 0.21f : INTERFACE_SIZE;

			// Considerando la altura del mapa y de la interfaz (resumido en fórmulas):
			float borderOfMap = editorGenerateMap.height + 2 * 0.1f;
			// Equals height / (1 - uiSize), so the map fits the part not covered by UI; for
			// example height 10 gives 10.2 / 0.89 ≈ 11.46.
			float cameraHeightNeeded = borderOfMap * (1 + uiSize / (1 - uiSize));

			// Considerando el ancho del mapa (resumido en fórmulas):
			float widthNeeded = (editorGenerateMap.width + 2 * 0.1f) * Screen.height / Screen.width;

			// Tomando el mayor de estos dos niveles de zoom, para que ni el ancho del mapa ni la altura queden fuera de la pantalla, etc.
			float zoomLimit = cameraHeightNeeded > widthNeeded ? cameraHeightNeeded : widthNeeded;

			// orthographicSize is half the visible height.
			cameraScaleMaxZoom = zoomLimit / 2;
		}

		// Verifica que el nivel de zoom no sobrepase los límites
		void checkZoomLimits ()
		{
			// Max is applied before min, so if the map makes the max smaller than 4, the size ends
			// at 4.
			if (Camera.main.orthographicSize > cameraScaleMaxZoom) {
				Camera.main.orthographicSize = cameraScaleMaxZoom;
			}
			
			if (Camera.main.orthographicSize < CAMERA_SCALE_MIN_ZOOM) {
				Camera.main.orthographicSize = CAMERA_SCALE_MIN_ZOOM;
			}
		}

		void Update ()
		{
			if (controls.scaling) {
				// A new coroutine starts every frame while scaling, each applying that frame's
				// scale once.
				StartCoroutine (update2 ());
			}
		}

		IEnumerator update2 ()
		{
			yield return new WaitForEndOfFrame ();

			// Spreading fingers gives a positive scale and shrinks the size; for example scale
			// 0.25 divides it by 1.25.
			Camera.main.orthographicSize /= 1 + controls.scale;

			checkZoomLimits ();

			// Scroll limits depend on the new size, so they are updated before checking.
			scrollCamera.updateLimits ();
			scrollCamera.checkLimits ();

			palettes.updatePositionAndScale ();
		}

	}
}
