/*
 * Spinning bullet thrown by Kong that keeps bouncing. A vertical speed of zero is reset to 7
 * upward, and vertical speed stays within ±7. It is destroyed when its horizontal motion stops or
 * reverses, when it hits the Hero (killing it), or after 4 seconds.
 */
using UnityEngine;

public class KongBullet : MonoBehaviour {
  public bool right;
  
  
  //////////////
  //  EVENTS  //
  //////////////
  
  void Start(){
    rigidbody2D.angularVelocity = 300;

    StartCoroutine(Util.functionWithDelay(destroy, 4f));
  }
  
  void Update(){
    Vector2 vel = rigidbody2D.velocity;
    
    if(vel.y == 0) vel.y = 7;
    vel.y = Mathf.Clamp(vel.y, -7, 7);
    
    rigidbody2D.velocity = vel;
    
    if(right){
      // A right-moving bullet whose x speed drops to zero or below has hit something, so it is
      // removed.
      if(vel.x <= 0) destroy();
    }else{
      if(vel.x >= 0) destroy();
    }
  }
  
  void OnCollisionEnter2D(Collision2D coll){
    if(coll.gameObject == Hero.instance.gameObject){
      Hero.instance.die();
      destroy();
    }
  }
  
  
  //////////////
  //  METHOS  //
  //////////////
  
  private void destroy(){
    // Sound and particles appear only when the bullet is on screen.
    if(GetComponent<SpriteRenderer>().isVisible){
      Sounds.playSound(Sounds.ESound.kongBullet);
      Particles.kongBullet(transform.position);
    }
    Destroy(gameObject);
  }
}
