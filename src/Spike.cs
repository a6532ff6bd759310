/*
 * Spike hazard. In Start, a placeholder with no PolygonCollider2D is swapped for the Spike prefab.
 * A real spike sends die to anything entering its trigger.
 */
using UnityEngine;

public class Spike : MonoBehaviour {

	void Start () {
    if(GetComponent<PolygonCollider2D>()==null){
      GameObject spike = (GameObject)Resources.Load("Prefabs/Elements/Spike");
      spike = (GameObject)Instantiate(spike);
      
      spike.transform.parent = transform.parent;
      spike.transform.position = transform.position;
      
      Destroy(gameObject);
    }
	}
	
	void OnTriggerEnter2D(Collider2D other){
    // Objects with no die method ignore the message instead of raising an error.
    other.SendMessage("die", SendMessageOptions.DontRequireReceiver);
  }
}
