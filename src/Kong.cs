/*
 * Enemy that, every 3 ± 0.6 seconds, turns to face the Hero and throws a KongBullet horizontally
 * toward it. A physics body coming onto it within its width crushes it: the body is bounced and
 * then ignored. Crushing removes Kong's script and rigidbody and destroys the object 0.3 seconds
 * later. Any other contact from a non-trigger physics body sends that body die.
 */
using UnityEngine;
using System.Collections.Generic;

public class Kong : MonoBehaviour {
  private const float TIME_ATTACK = 3;
  
  private Animator animator;
  private float nextAttack;
  private bool right;
  public GameObject bulletPrefab;
  
  private SpriteRenderer spriteRenderer;

  private List<GameObject> ignoreList;



  //////////////
  //  EVENTS  //
  //////////////
  
  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<Rigidbody2D>()==null){
      GameObject kong = (GameObject)Resources.Load("Prefabs/Elements/Kong");
      kong = (GameObject)Instantiate(kong);
      
      kong.transform.parent = transform.parent;
      Vector3 pos = transform.position;
      pos.z = -1;
      kong.transform.position = pos;
      
      Destroy(gameObject);
    }else{
      animator = GetComponentInChildren<Animator>();
      Sounds.loadSound(Sounds.ESound.bettleCrush);

      // The first attack falls at a random point within the first 3 seconds.
      nextAttack = Time.time + Random.Range(0, TIME_ATTACK);
      // Starts facing right; checkDirection in Start mirrors the scale if the Hero is to the left.
      right = true;

      spriteRenderer = GetComponentInChildren<SpriteRenderer>();
      Sounds.loadSound(Sounds.ESound.kong);
      Sounds.loadSound(Sounds.ESound.kongBullet);
      Sounds.loadSound(Sounds.ESound.kongDie);
    
      ignoreList = new List<GameObject>();
    }
  }
  
  void Start(){
    checkDirection();
  }
	
	void Update(){
    if(Time.time < nextAttack) return;
    checkDirection();
    nextAttack = Time.time + TIME_ATTACK + Random.Range(-0.6f, 0.6f);
    
    if(spriteRenderer.isVisible){
      Sounds.playSound(Sounds.ESound.kong);
      animator.SetTrigger("attack");
    }
    // The bullet leaves 0.25 seconds after the animation trigger, whether or not Kong is visible.
    // Only the sound and animation depend on visibility.
    StartCoroutine(Util.functionWithDelay(attack, 0.25f));
	}
	
	
  //////////////
  //  METHOS  //
  //////////////
  
  private void attack(){
    GameObject bullet = (GameObject)Instantiate(bulletPrefab);
    bullet.transform.parent = MapLoader.instance.mapGameObject.transform;
    bullet.transform.position = transform.position;
    bullet.rigidbody2D.velocity = Vector2.right * (right?5f:-5f);
    bullet.GetComponent<KongBullet>().right = right;
  }
  
  private void checkDirection(){
    bool r = transform.position.x < Hero.instance.transform.position.x;
    if(r == right) return;
    
    right = r;
    
    Vector3 scale = transform.localScale;
    // The sign of scale.x mirrors the sprite: positive when facing right, negative when facing
    // left.
    scale.x = Mathf.Abs(scale.x) * (right?1:-1);
    transform.localScale = scale;
  }


  void OnCollisionEnter2D(Collision2D coll){
    if(!coll.gameObject.rigidbody2D) return;
    if(coll.collider.isTrigger) return;
    if(ignoreList.Contains(coll.gameObject)) return;
    
    Vector3 pos = coll.transform.position;
    if(pos.x > transform.position.x-0.5f && pos.x < transform.position.x+0.5f){
      // The stomp branch needs the body within half a unit of Kong's x and a positive
      // relativeVelocity.y.
      if(coll.relativeVelocity.y > 0){
        if(rigidbody2D.gravityScale <= 1){
          crush();
          Util.jumpObject(coll.gameObject, 1);
        }
        ignoreList.Add(coll.gameObject);
        return;
      }
    }
    
    coll.gameObject.SendMessage("die", SendMessageOptions.DontRequireReceiver);
  }
  
  public void crush(){
    Sounds.playSound(Sounds.ESound.kongDie);
    animator.SetTrigger("crush");
    dead();
  }

  private void dead(){
    Destroy(this);
    Destroy(rigidbody2D);
    
    // GameController runs the delayed destroy because this component is already destroyed and can
    // no longer host a coroutine.
    GameController.instance.StartCoroutine(Util.functionWithDelay(destroy, gameObject, 0.3f));
  }
  
  private void destroy(GameObject obj){
    Destroy(obj);
  }
}
