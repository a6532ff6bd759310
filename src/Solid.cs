/*
 * Subclass of Element that adds only empty Start and Update, which hide the base ones.
 */
using UnityEngine;

public class Solid : Element {

  //////////////
  //  EVENTS  //
  //////////////

	void Start () {
	}
	
	void Update () {
	}
}
