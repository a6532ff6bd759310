/*
 * Static helpers that each load a particle prefab from Resources and instantiate it, unparented,
 * at the given world position. Brick, CannonBullet and KongBullet call them when something breaks
 * or explodes.
 */
using UnityEngine;

public class Particles : MonoBehaviour {

	public static void brick(Vector3 pos){
    GameObject particles = (GameObject)Resources.Load("Prefabs/Elements/BrickParticles");
    // The loaded asset is only a template; Instantiate makes the object that appears in the scene.
    particles = (GameObject)Instantiate(particles);
    particles.transform.position = pos;
  }
  
  public static void cannon(Vector3 pos){
    GameObject particles = (GameObject)Resources.Load("Prefabs/Elements/CannonParticles");
    particles = (GameObject)Instantiate(particles);
    particles.transform.position = pos;
  }
  
  public static void bettle(Vector3 pos){
    GameObject particles = (GameObject)Resources.Load("Prefabs/Elements/BettleParticles");
    particles = (GameObject)Instantiate(particles);
    particles.transform.position = pos;
  }
  
  public static void bee(Vector3 pos){
    GameObject particles = (GameObject)Resources.Load("Prefabs/Elements/BeeParticles");
    particles = (GameObject)Instantiate(particles);
    particles.transform.position = pos;
  }
  
  public static void kongBullet(Vector3 pos){
    GameObject particles = (GameObject)Resources.Load("Prefabs/Elements/KongParticles");
    particles = (GameObject)Instantiate(particles);
    particles.transform.position = pos;
  }
}
