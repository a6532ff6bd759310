using UnityEngine;
using System.Collections;

public delegate void SimpleFunction();
public delegate void GameObjectFunction(GameObject obj);

/// <summary>
/// Shared helpers and the current world and map selection.
/// </summary>
public class Util {
    public static int CURRENT_WORLD;
    public static int CURRENT_MAP = -1;
    public static string EDITOR_MAP;

    public static float lastBackButtonClick = 0;
    /**
     * Comprueba que el botón Back ha sido pulsado, y devuelve true solo una vez aunque se mantenga
     * la tecla.
     */
    public static bool clickBackButton() {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return false;
        // Equal time means a second call in the same frame, so only one caller per press gets
        // true.
        if (lastBackButtonClick == Time.time)
            return false;
        lastBackButtonClick = Time.time;
        return true;
    }

    public static IEnumerator functionWithDelay(SimpleFunction function, float delay) {
        yield return new WaitForSeconds(delay);
        function.Invoke();
    }

    public static IEnumerator functionWithDelay(GameObjectFunction function, GameObject gameObject, float delay) {
        yield return new WaitForSeconds(delay);
        function.Invoke(gameObject);
    }

    public static IEnumerator functionNextFrame(SimpleFunction function) {
        yield return null;
        function.Invoke();
    }

    /// <summary>
    /// Buckets a time in seconds into fixed ranges; each lower bound is inclusive, e.g. 15 gives
    /// 0:15-0:30.
    /// </summary>
    public static string getTimeRange(float time) {
        if (time < 30f) {
            return time < 15f ? "0:00-0:15" : "0:15-0:30";
        } else if (time < 120f) {
            return time < 60f ? "0:30-1:00" : "1:00-2:00";
        } else if (time < 480f) {
            return time < 240f ? "2:00-4:00" : "4:00-8:00";
        } else {
            return ">480";
        }
    }

    /// <summary>
    /// Metodo para forzar el salto de un personaje
    /// </summary>
    /// <param name="obj"> GameObject a saltar</param>
    /// <param name="force">fuerza de salto</param>
    public static void jumpObject(GameObject obj, float force=1) {
        // The hero jumps through its own controls; other bodies get the hero's jump speed upward
        // and force is ignored.
        if (obj.layer == LayerMask.NameToLayer("hero"))
            Hero.instance.GetComponent<HeroControls>().forceJump();
        else if(obj.rigidbody2D) {
            Vector2 v=obj.rigidbody2D.velocity;
            v.y=HeroControls.JUMP_SPEED;
            obj.rigidbody2D.velocity=v;
        }
    }

	/// <summary>
	/// Raises each velocity axis to at least the given value; never slows the object down.
	/// </summary>
	public static void addVelocity (GameObject obj, Vector2 velocity) {

		if (!obj.rigidbody2D)
			return;
		Vector2 v=obj.rigidbody2D.velocity;
		v.x = Mathf.Max (v.x, velocity.x);
		v.y = Mathf.Max (v.y, velocity.y);

		obj.rigidbody2D.velocity=v;
	}

}
