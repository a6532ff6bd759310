/*
 * Cannon that fires a CannonBullet toward whichever side the Hero is on. Update compares Time.time
 * with nextShoot each frame. The first shot comes 1.5 to 3.5 seconds after Start. Later shots come
 * every 4 to 6 seconds.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
  private const float SHOOT_DELAY = 5;
  
  private float nextShoot;
  
  private SpriteRenderer spriteRenderer;

  
  
  //////////////
  //  EVENTS  //
  //////////////
  
  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<SpriteRenderer>()==null){
      GameObject box = (GameObject)Resources.Load("Prefabs/Elements/Cannon");
      box = (GameObject)Instantiate(box);
      
      box.transform.parent = transform.parent;
      box.transform.position = transform.position;
      
      Destroy(gameObject);
    }else{
      Sounds.loadSound(Sounds.ESound.cannonShoot);
      Sounds.loadSound(Sounds.ESound.cannonExplosion);
      Sounds.loadSound(Sounds.ESound.cannonBallFall);

      spriteRenderer = GetComponent<SpriteRenderer>();
    }
  }
  
  void Start(){
    // SHOOT_DELAY/2 is 2.5, so with the ±1 random term the first shot lands between 1.5 and 3.5
    // seconds.
    nextShoot = Time.time + SHOOT_DELAY/2 + Random.Range(-1f, 1f);
  }
	
  void Update(){
    if(Time.time < nextShoot) return;
    // The next time is set before shooting, 5 ± 1 seconds from now.
    nextShoot = Time.time + SHOOT_DELAY + Random.Range(-1f, 1f);

    shoot();
  }
  
  
  //////////////
  //  METHOS  //
  //////////////
  
  private void shoot(){
    // The sound plays only while some camera renders the sprite, so off-screen cannons fire
    // silently.
    if(spriteRenderer.isVisible) Sounds.playSound(Sounds.ESound.cannonShoot);
    // true when the cannon is left of the Hero, so the ball travels right toward it.
    CannonBullet.create(transform, transform.position.x < Hero.instance.transform.position.x);
  }
}
