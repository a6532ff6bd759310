/*
 * Turns a placeholder with no BoxCollider2D into the Brick prefab at z = -1. A real brick preloads
 * its sound. It breaks when something not on the kongBullet layer hits it from below, within its
 * width. Breaking spawns brick particles, destroys the brick and plays the brick sound.
 */
using UnityEngine;

public class Brick : MonoBehaviour {
  
  //////////////
  //  EVENTS  //
  //////////////

  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<BoxCollider2D>()==null){
      GameObject brick = (GameObject)Resources.Load("Prefabs/Elements/Brick");
      brick = (GameObject)Instantiate(brick);
      
      brick.transform.parent = transform.parent;
      Vector3 pos = transform.position;
      pos.z = -1;
      brick.transform.position = pos;
      
      Destroy(gameObject);
    }else{
      Sounds.loadSound(Sounds.ESound.brick);
    }
  }
  
  void OnCollisionEnter2D(Collision2D coll){
    if(coll.gameObject.layer == LayerMask.NameToLayer("kongBullet")) return;
  
    float x = coll.transform.position.x;
    // Hits whose centre falls outside a 1-unit band around the brick are ignored. For example, a
    // brick at x = 3 accepts x from 2.5 to 3.5.
    if(x < transform.position.x - 0.5f || x > transform.position.x + 0.5f) return;
    
    float y = coll.transform.position.y;
    // A centre above the brick means the object landed on top rather than struck from below.
    if(y > transform.position.y) return;
    
    explode();
  }
  
  private void explode(){
    Particles.brick(transform.position);
    Destroy(gameObject);
    
    Sounds.playSound(Sounds.ESound.brick);
  }
}
