/*
 * Pressure switch. While anything stays in its trigger, it turns off every Lock of the same color,
 * and two seconds after the last contact it turns them back on. It swaps its sprite and plays a
 * sound each way. A bare Switch without a collider spawns the Switch prefab at the same spot with
 * z = 1 and destroys itself. init then gives the spawned copy its color.
 */
using UnityEngine;

public class Switch : MonoBehaviour {
  private bool activ;
  private float timeLastPress;
  private SpriteRenderer	spriteRenderer;
  public	Sprite deactiveSprite, activeSprite;
  /// <summary>
  /// Set to 0, 1 or 2 from the map characters 'L', 'e' or any other. Colors 1 and 2 load green and
  /// red sprites, and 0 keeps the prefab's sprite.
  /// </summary>
  private int color;
  /// <summary>
  /// Set only on the bare instance, and points at the prefab copy it spawned.
  /// </summary>
  private GameObject	obj;

  private void Awake() {
    if (GetComponent<BoxCollider2D>() == null) {
      obj = Resources.Load<GameObject>("Prefabs/Elements/Switch");
      obj = (GameObject) Instantiate(obj);
      obj.transform.parent = this.transform.parent;
      Vector3 pos = this.transform.position;
      pos.z = 1f;
      obj.transform.position = pos;
      Destroy(this.gameObject);
    } else {
      Sounds.loadSound( Sounds.ESound.switch1 );
      Sounds.loadSound( Sounds.ESound.switch2 );
      activ = false;
      spriteRenderer = GetComponent<SpriteRenderer>();
    }
  }
  
  private void Start() {
    if (color == 1) {
      deactiveSprite = Resources.Load<Sprite>("Sprites/Elements/Switches/switchGreen");
      activeSprite = Resources.Load<Sprite>("Sprites/Elements/Switches/switchGreen_pressed");
      spriteRenderer.sprite = deactiveSprite;
    } else if (color == 2) {
      deactiveSprite = Resources.Load<Sprite>("Sprites/Elements/Switches/switchRed");
      activeSprite = Resources.Load<Sprite>("Sprites/Elements/Switches/switchRed_pressed");
      spriteRenderer.sprite = deactiveSprite;
    }
  }
  
  /// <summary>
  /// Must be called on the bare instance right after AddComponent, because its Awake sets obj. The
  /// color is written before the copy's Start reads it.
  /// </summary>
  public void init(char key) {
    obj.GetComponent<Switch>().color = key == 'L' ? 0 :
                                      key == 'e' ? 1 : 2;
  }
  
  private void Update() {
    if (!activ) {
      return;
    }
    // Stays active while the last contact was less than two seconds ago. For example, if pressed
    // at 10 s, it turns off from 12 s on.
    activ	= timeLastPress > Time.time - 2;
    if (!activ) {
      desactivate();
      spriteRenderer.sprite = deactiveSprite;
    }
  }
  
  private void OnTriggerEnter2D(Collider2D other) {
    OnTriggerStay2D(other);
  }
  
  /// <summary>
  /// Any collider in the trigger refreshes the press time. Only the first contact after a release
  /// switches the locks.
  /// </summary>
  private void OnTriggerStay2D(Collider2D collider) {
    timeLastPress = Time.time;
    if (!activ) {
      activ = true;
      activate();
      spriteRenderer.sprite = activeSprite;
    }
  }
  
  private void activate() {
    Sounds.playSound( Sounds.ESound.switch1 );
    // Pressing deactivates every registered lock of this color, and releasing reactivates them.
    foreach (Lock lck in Lock.locks) {
      if (lck.color == color) {
        lck.deactivate();
      }
    }
  }
  
  private void desactivate() {
    Sounds.playSound( Sounds.ESound.switch2 );
    foreach (Lock lck in Lock.locks) {
      if (lck.color == color) {
        lck.activate();
      }
    }
  }
}
