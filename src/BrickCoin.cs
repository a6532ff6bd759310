/*
 * Coin brick with the same placeholder swap as Brick. When the Hero strikes it from below within
 * its width, it pays out one coin, once. It shows wastedSprite, sets wasted, adds the coin to
 * Counter, plays the coin sound and fires the animate trigger.
 */
using UnityEngine;

public class BrickCoin : MonoBehaviour {
  public Sprite wastedSprite;

  /// <summary>
  /// Set by getCoin. Once true, OnCollisionEnter2D ignores every later hit, so the brick never pays
  /// twice.
  /// </summary>
  private bool wasted;


  //////////////
  //  EVENTS  //
  //////////////

  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<BoxCollider2D>()==null){
      GameObject brick = (GameObject)Resources.Load("Prefabs/Elements/BrickCoin");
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
    if(wasted) return;
    if(coll.gameObject != Hero.instance.gameObject) return;
  
    float x = coll.transform.position.x;
    // Same 1-unit-wide band as Brick, centred on this block's x.
    if(x < transform.position.x - 0.5f || x > transform.position.x + 0.5f) return;
    
    float y = coll.transform.position.y;
    if(y > transform.position.y) return;
    
    getCoin();
  }
  
  
  //////////////
  //  METHOS  //
  //////////////
  
  private void getCoin(){
    GetComponent<SpriteRenderer>().sprite = wastedSprite;
    wasted = true;
  
    Counter.catchCoin();
    Sounds.playSound(Sounds.ESound.coin);
    GetComponent<Animator>().SetTrigger("animate");
  }
  
  private void explode(){
  }
}
