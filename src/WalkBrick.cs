/*
 * Crumbling brick. A bare instance without a collider replaces itself with the WalkBrick prefab at
 * z = -1. When the hero's CheckGround trigger touches that copy from above, it plays a sound and
 * destroys itself half a second later.
 */
using UnityEngine;

public class WalkBrick : MonoBehaviour {
  
  private bool destroying;
  
  private void Awake() {
    if (GetComponent<BoxCollider2D>() == null) {
      GameObject obj = Resources.Load<GameObject>("Prefabs/Elements/WalkBrick");
      obj = (GameObject) Instantiate(obj);
      obj.transform.parent = this.transform.parent;
      Vector3 pos = this.transform.position;
      pos.z = -1;
      obj.transform.position = pos;
      Destroy(this.gameObject);
    } else {
      Sounds.loadSound( Sounds.ESound.brickWalk );
    }
  }
  
  private void OnTriggerEnter2D(Collider2D other) {
    OnTriggerStay2D(other);
  }
  
  private void OnTriggerStay2D(Collider2D collider) {
    // Makes the crumble start only once, even though stay events keep arriving during the delay.
    if (destroying) {
      return;
    }
    
    if (collider.name != "CheckGround") {
      return;
    }
    
    if (collider.gameObject.layer != LayerMask.NameToLayer("hero")) {
      return;
    }
    
    // The hero must be at or above the brick's height, so touching it from below does nothing.
    if (Hero.instance.transform.position.y < this.transform.position.y) {
      return;
    }
    
    StartCoroutine(Util.functionWithDelay(destroy, 0.5f));
    destroying = true;
    
    Sounds.playSound( Sounds.ESound.brickWalk );
  }
  
  private void destroy() {
    Destroy(this.gameObject);
  }
}
