/*
 * One row of the saved-map list, holding the map's id and its name label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MapEditor{
	public class SavedMap : MonoBehaviour {
		public string id;
		public Text text;
	}
}
