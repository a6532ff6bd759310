/*
 * Spring pad. Anything on the hero layer touching its trigger gets a forced jump through
 * HeroControls with factor 1.33. Any other rigidbody gets its vertical speed set to 16.25. Both
 * cases play the spring sound and show sprite2, returning to sprite1 after 0.1 seconds.
 */
using UnityEngine;

public class Spring : MonoBehaviour {
  /// <summary>
  /// Assigned in the prefab, along with sprite1 and sprite2; Awake does not look it up.
  /// </summary>
  public SpriteRenderer spriteRenderer;
  public Sprite sprite1, sprite2;
  
  
  //////////////
  //  EVENTS  //
  //////////////
  
  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<SpriteRenderer>()==null){
      GameObject spring = (GameObject)Resources.Load("Prefabs/Elements/Spring");
      spring = (GameObject)Instantiate(spring);
      
      spring.transform.parent = transform.parent;
      Vector3 pos = transform.position;
      pos.z = -1;
      spring.transform.position = pos;
      
      Destroy(gameObject);
    }else{
      Sounds.loadSound(Sounds.ESound.spring);
    }
  }

	void OnTriggerEnter2D(Collider2D other){
    // Enter forwards to Stay, so the bounce fires on first contact and again every physics step
    // while overlapping.
    OnTriggerStay2D(other);
  }
  
  void OnTriggerStay2D(Collider2D collider){
    if(collider.gameObject.layer == LayerMask.NameToLayer("hero")){
      Hero.instance.GetComponent<HeroControls>().forceJump(1.33f);
      animate();
    }else if(collider.rigidbody2D){
      Vector2 vel = collider.rigidbody2D.velocity;
      // Only y is overwritten, so horizontal speed is kept.
      vel.y = 16.25f;
      collider.rigidbody2D.velocity = vel;
      animate();
    }
  }
  
  
  //////////////
  //  METHOS  //
  //////////////
  
  private void animate(){
    Sounds.playSound(Sounds.ESound.spring);
    spriteRenderer.sprite = sprite2;
    
    // Each bounce schedules its own reset, so repeated bounces keep sprite2 until 0.1 seconds
    // after the latest one.
    StartCoroutine(Util.functionWithDelay(setSprite1, 0.1f));
  }
  
  private void setSprite1(){
    spriteRenderer.sprite = sprite1;
  }
}
