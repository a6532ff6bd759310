using UnityEngine;

/// <summary>
/// Placeholders are detected by a missing CircleCollider2D.
/// </summary>
public class Coin : MonoBehaviour {

  bool caught;

  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<CircleCollider2D>()==null){
      GameObject coin = (GameObject)Resources.Load("Prefabs/Elements/Coin");
      coin = (GameObject)Instantiate(coin);
      
      coin.transform.parent = transform.parent;
      coin.transform.position = transform.position;
      
      Destroy(gameObject);
    }else{
      Sounds.loadSound(Sounds.ESound.coin);
      
      Animator animator = GetComponent<Animator>();
      // Each world has its own coin animation, chosen by the current world number.
      animator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Animations/Coins/Coin"+Util.CURRENT_WORLD);

      GetComponent<Animator>().SetBool("loop", true);
    }
  }

  void OnTriggerEnter2D(Collider2D other){
    // Only objects on the "hero" layer collect coins; the hero's body and feet can both enter in one frame.
    if(other.gameObject.layer != LayerMask.NameToLayer("hero") || caught) return;
    caught = true;
    
    Destroy(gameObject);

    Sounds.playSound(Sounds.ESound.coin);
    Counter.catchCoin();
  }
}
