/*
 * A Bettle variant. A bare Turtle without a Rigidbody2D replaces itself with the Turtle prefab at
 * z = -1, and that copy calls init. On a solid collision with any body that has a Rigidbody2D and
 * is not in ignoreList, it sends "die" to that object.
 */
using UnityEngine;

public class Turtle : Bettle {
  
  protected override void Awake() {
    if (GetComponent<Rigidbody2D>() == null) {
      GameObject obj = Resources.Load<GameObject>("Prefabs/Elements/Turtle");
      obj = (GameObject) Instantiate(obj);
      obj.transform.parent = this.transform.parent;
      Vector3 pos = this.transform.position;
      pos.z = -1;
      obj.transform.position = pos;
      Destroy(this.gameObject);
    } else {
      init();
    }
  }

  protected virtual void OnCollisionEnter2D(Collision2D coll) {
    if (!coll.gameObject.rigidbody2D) {
      return;
    }

    if (coll.collider.isTrigger) {
      return;
    }

    if (ignoreList.Contains(coll.gameObject)) {
      return;
    }

    // DontRequireReceiver lets it hit objects that have no die method without raising an error.
    coll.gameObject.SendMessage("die", SendMessageOptions.DontRequireReceiver);
  }
}
