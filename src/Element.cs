/*
 * Base component with empty Start and Update; Solid derives from it.
 */
using UnityEngine;

public class Element : MonoBehaviour {
	
  //////////////
  //  EVENTS  //
  //////////////
  
	void Start () {
	}
	
	void Update () {
	}
}
