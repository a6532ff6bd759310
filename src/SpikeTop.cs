/*
 * Placeholder that, in Start, creates the Spike prefab at its own position and parent, rotated 180
 * degrees about z, then destroys itself.
 */
using UnityEngine;

public class SpikeTop : MonoBehaviour {

	void Start () {
    if(GetComponent<PolygonCollider2D>()==null){
      GameObject spike = (GameObject)Resources.Load("Prefabs/Elements/Spike");
      spike = (GameObject)Instantiate(spike);
      
      spike.transform.parent = transform.parent;
      spike.transform.position = transform.position;
      // This rotation is all that sets it apart from the other placeholder spikes.
      spike.transform.eulerAngles = new Vector3(0, 0, 180);
      
      Destroy(gameObject);
    }
	}
}
