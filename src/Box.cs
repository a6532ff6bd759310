/*
 * Replaces a bare placeholder object, one with no BoxCollider2D, by a fresh Box prefab instance
 * under the same parent, then destroys the placeholder.
 */
using UnityEngine;

public class Box : MonoBehaviour {


  //////////////
  //  EVENTS  //
  //////////////

  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<BoxCollider2D>()==null){
      GameObject box = (GameObject)Resources.Load("Prefabs/Elements/Box");
      box = (GameObject)Instantiate(box);
      
      box.transform.parent = transform.parent;
      Vector3 pos = transform.position;
      // Only x and y are kept from the placeholder; the new box is always set at z = -1.
      pos.z = -1;
      box.transform.position = pos;
      
      Destroy(gameObject);
    }
  }
}
