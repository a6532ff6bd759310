/*
 * Player singleton. A placeholder without a Rigidbody2D is replaced by the Hero prefab at its
 * position. die() runs once: it disables controls, plays the death animation and sound, and shows
 * the restart menu.
 */
using UnityEngine;

public class Hero : MonoBehaviour {
		
	public static Hero instance;
	public bool isDead;
	public HeroAnimations heroAnimations;

	void Awake () {
		// An object without a Rigidbody2D counts as a placeholder. The real prefab is spawned
		// under the same parent, and the placeholder is destroyed before it can claim the
		// singleton.
		if (GetComponent<Rigidbody2D>() == null) {
			GameObject obj = Resources.Load<GameObject> ("Prefabs/Hero");
			obj	= (GameObject)Instantiate(obj);
			obj.transform.parent = this.transform.parent;
			Vector3 pos = transform.position;
			pos.z= -1f;
			obj.transform.position = pos;
			
			Destroy(gameObject);
			return;
		}

		instance = this;
		heroAnimations = GetComponent<HeroAnimations> ();
		
		Sounds.loadSound (Sounds.ESound.hurt);
		Sounds.loadSound (Sounds.ESound.jump);
	}

	void OnDestroy () {
		// Clears the static only if it still points here, so a destroyed placeholder never clears
		// the real hero.
		if (instance == this) {
			instance = null;
		}
	}
	
	public void die () {
		// Later calls are no-ops, so the sound and restart menu fire once.
		if (isDead) {
			return;
		}
		isDead = true;
		GetComponent<HeroControls> ().enabled = false;
		HeroAnimations heroAnimations = GetComponent<HeroAnimations> ();
		heroAnimations.die ();
		// HeroAnimations is disabled after it sets the dead state; otherwise its Update would
		// overwrite that state with fall, run or idle on the next frame.
		heroAnimations.enabled = false;
		// Expects a JumpButton in the scene.
		FindObjectOfType<JumpButton>().enabled = false;
		Sounds.playSound (Sounds.ESound.hurt);

		RestartMenu.show ();
	}
	
	void explode () {
		if (isDead) {
			return;
		}
		die ();
	}
}
