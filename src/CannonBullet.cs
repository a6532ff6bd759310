/*
 * Cannon ball made by create. It flies horizontally at 6 units per second and removes itself after
 * 5 seconds. A body above it moving downward stomps it: the ball gains gravity and falls, the body
 * is bounced and then ignored. Any other non-trigger contact explodes the ball and sends explode
 * to the object hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonBullet : MonoBehaviour {
  private const float VELOCITY = 6;
  private const float AUTODESTROY_TIME = 5;

  /// <summary>
  /// Objects the ball passes through without exploding. It starts with the firing cannon so the
  /// ball does not blow up on its own launcher, and grows with each stomper.
  /// </summary>
  private List<GameObject> ignoreList;
  private bool right;  
  
  
  //////////////
  //  EVENTS  //
  //////////////
  
  void Start(){
    rigidbody2D.velocity = new Vector2(right?VELOCITY:-VELOCITY, 0);
    StartCoroutine(Util.functionWithDelay(destroy, AUTODESTROY_TIME));
    
    // Rightward shots mirror the sprite by negating scale.x.
    if(right){
      Vector3 scale = transform.localScale;
      scale.x = -scale.x;
      transform.localScale = scale;
    }
  }
  
  
  //////////////
  //  METHOS  //
  //////////////
  
  public static void create(Transform cannon, bool right){
    GameObject bullet = (GameObject)Resources.Load("Prefabs/Elements/CannonBullet");
    bullet = (GameObject)Instantiate(bullet);
    bullet.transform.parent = MapLoader.instance.mapGameObject.transform;
    CannonBullet cb = bullet.GetComponent<CannonBullet>();
    cb.ignoreList = new List<GameObject>(){cannon.gameObject};
    cb.right = right;
    
    Vector3 pos = cannon.position;
    // Spawn point is 0.15 above the cannon's centre and 0.1 further along z.
    pos.z += 0.1f;
    pos.y += 0.15f;
    bullet.transform.position = pos;
  }
  
  private void destroy(){
    Destroy(gameObject);
  }

  private void crush(){
    rigidbody2D.gravityScale = 1;
    Sounds.playSound(Sounds.ESound.cannonBallFall);
  }
  
  private void explode(){
    destroy();
    
    if(GetComponent<SpriteRenderer>().isVisible){
      Sounds.playSound(Sounds.ESound.cannonExplosion);
      Particles.cannon(transform.position);
    }
  }
  
  void OnTriggerEnter2D(Collider2D other){
    // Enter is routed through Stay so the first contact gets the same handling as continued
    // overlap.
    OnTriggerStay2D(other);
  }

  void OnTriggerStay2D(Collider2D collider){
    if(collider.isTrigger) return;
    if(ignoreList.Contains(collider.gameObject)) return;
    
    if(collider.transform.position.y > transform.position.y && collider.rigidbody2D){
      if(collider.rigidbody2D.velocity.y < 0){
        // gravityScale below 1 means the ball has not yet been crushed. crush raises it to 1, so a
        // second stomper is only added to the ignore list.
        if(rigidbody2D.gravityScale < 1){
          crush();
          Util.jumpObject(collider.gameObject, 1);
        }
        ignoreList.Add(collider.gameObject);
        return;
      }
    }
    
    explode();
    // Destroy takes effect at the end of the frame, so this message still reaches the hit object
    // after destroy ran.
    collider.gameObject.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
  }
}
