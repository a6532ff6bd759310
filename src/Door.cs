/*
 * Level exit. When the living Hero enters the trigger, finish1 disables the jump button, touch pad
 * and HeroControls, zeroes the Hero's gravity and velocity, and removes its colliders. finish2
 * plays the finish animation. finish3 runs 2.7 seconds later: it stores the diamond count, logs a
 * Flurry event and loads the next scene. Meanwhile Update glides the Hero toward a point just
 * below the door's centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class Door : MonoBehaviour {
  private bool finish;
  /// <summary>
  /// Point the Hero is drawn to: the door's position lowered by 0.18.
  /// </summary>
  private Vector3 target;



  //////////////
  //  EVENTS  //
  //////////////
  
  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<SpriteRenderer>()==null){
      GameObject door = (GameObject)Resources.Load("Prefabs/Elements/Door");
      door = (GameObject)Instantiate(door);
      
      door.transform.parent = transform.parent;
      Vector3 pos = transform.position;
      pos.z = 1;
      door.transform.position = pos;
      
      Destroy(gameObject);
    }else{
      Sounds.loadSound(Sounds.ESound.door);
    }
  }
  
  void Start(){
    target = transform.position;
    target.y -= 0.18f;
  }
	
  void Update(){
    if(!finish) return;
    
    Transform hero = Hero.instance.transform;
    
    Vector3 start = hero.position;
    
    // Each axis moves on its own at 1 unit per second and is clamped so it stops exactly on
    // target. For example, a Hero 0.3 left of target arrives in 0.3 seconds.
    if(start.x < target.x){
      start.x += Time.deltaTime;
      if(start.x > target.x) start.x = target.x;
    }else{
      start.x -= Time.deltaTime;
      if(start.x < target.x) start.x = target.x;
    }
    
    if(start.y < target.y){
      start.y += Time.deltaTime;
      if(start.y > target.y) start.y = target.y;
    }else{
      start.y -= Time.deltaTime;
      if(start.y < target.y) start.y = target.y;
    }
    
    hero.position = start;
  }
  
  
  void OnTriggerEnter2D(Collider2D other){
    if(other.gameObject == Hero.instance.gameObject && !Hero.instance.isDead){
      finish1();
    }
  }
  
  public void finish1(){
    finish = true;
    GameController.instance.jumpButton.enabled = false;
    GameController.instance.touchPad.enabled = false;
    Hero.instance.GetComponent<HeroControls>().enabled = false;
    Hero.instance.rigidbody2D.gravityScale = 0;
    Hero.instance.rigidbody2D.velocity = Vector2.zero;
    Hero.instance.collider2D.enabled = false;
    // Removing every collider stops further triggers and collisions from reaching the Hero during
    // the exit.
    foreach(Collider2D c in Hero.instance.GetComponents<Collider2D>()) Destroy(c);
    
    Sounds.playSound(Sounds.ESound.door);
    
    finish2();
  }
  
  public void finish2(){
    Hero.instance.heroAnimations.finish();
    Hero.instance.heroAnimations.enabled = false;
  
    StartCoroutine(Util.functionWithDelay(finish3, 2.7f));
  }
  
  public void finish3(){
    // Diamonds collected are saved for the current map before leaving.
    Data.setMapDiamonds(Util.CURRENT_MAP, Counter.getNumDiamonds());
  
    //FLURRY
    string eventName = "FinishLevel_"+Util.CURRENT_MAP.ToString("000");
    Dictionary<string, string> parameters = new Dictionary<string, string>();
    parameters.Add("Diamonds", Counter.getNumDiamondsRange());
    parameters.Add("Time", Util.getTimeRange(MapLoader.instance.gameTime));
    // The event name pads the map number to three digits, so map 7 logs FinishLevel_007. Diamond
    // and time ranges go as parameters.
    Flurry.logEvent(eventName, parameters);
  
    // Map -1 loads the editor scene; any other map loads Menu.
    if(Util.CURRENT_MAP == -1){
      Application.LoadLevel("editor");
    }else{
      Application.LoadLevel("Menu");
    }
  }
}
