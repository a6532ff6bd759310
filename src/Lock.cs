/*
 * Coloured lock block. Live locks join the static locks list in Awake and leave it in OnDestroy,
 * so other code can switch them with activate and deactivate. In Start, color picks the sprite: 1
 * is green, 2 is red, and any other value keeps the prefab's sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lock : MonoBehaviour {
  public static List<Lock> locks;
  
  public int color {get; set;}
  
  private SpriteRenderer spriteRenderer;
  private GameObject obj;



  //////////////
  //  EVENTS  //
  //////////////
  
  void Awake(){
    /* PASSAR PRE FASE EDITOR */
    if(GetComponent<BoxCollider2D>()==null){
      // obj is set only on a placeholder, so init works only there, writing color onto the
      // instance created here.
      obj = (GameObject)Resources.Load("Prefabs/Elements/Lock");
      obj = (GameObject)Instantiate(obj);
      
      obj.transform.parent = transform.parent;
      Vector3 pos = transform.position;
      pos.z = -1;
      obj.transform.position = pos;
      
      Destroy(gameObject);
    }else{
      // The shared list is created lazily by the first real lock.
      if(locks == null) locks = new List<Lock>();
      locks.Add(this);

      spriteRenderer = GetComponent<SpriteRenderer>();
    }
  }
  
  void Start(){
    /* PASSAR PRE FASE EDITOR */
    if(color == 1){
      spriteRenderer.sprite = (Sprite)Resources.Load("Sprites/Elements/Switches/lockGreen");
    }else if(color == 2){
      spriteRenderer.sprite = (Sprite)Resources.Load("Sprites/Elements/Switches/lockRed");
    }
  }
  
  
  public void init(char key){
    // 'K' gives 0, 'f' gives 1, and any other character gives 2 (red).
    obj.GetComponent<Lock>().color = key=='K'?0:key=='f'?1:2;
  }
  

  void OnDestroy(){
    locks.Remove(this);
  }
  
  public void activate(){
    gameObject.SetActive(true);
  }
  
  public void deactivate(){
    gameObject.SetActive(false);
  }
}
