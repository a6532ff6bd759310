/*
 * Unless show is off, draws a small sphere and a 0.2-unit line at the object in the Scene view,
 * yellow normally and green when selected.
 */
using UnityEngine;

public class BoneGizmos : MonoBehaviour
{

    public bool show = true;

    void OnDrawGizmos() {
        if (!show)
            return;
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.01f);
        Vector3 end = transform.position ;
        // Adding 90 degrees to the z rotation points the line along local up: at z = 0 it ends 0.2
        // above the position.
        end.x += 0.2f * Mathf.Cos((transform.eulerAngles.z + 90) / 180 * Mathf.PI);
        end.y += 0.2f * Mathf.Sin((transform.eulerAngles.z + 90) / 180 * Mathf.PI);
        Gizmos.DrawLine(transform.position, end);
    }

    void OnDrawGizmosSelected() {
        if (!show)
            return;
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.01f);
        Vector3 end = transform.position;
        end.x += 0.2f * Mathf.Cos((transform.eulerAngles.z + 90) / 180 * Mathf.PI);
        end.y += 0.2f * Mathf.Sin((transform.eulerAngles.z + 90) / 180 * Mathf.PI);
        Gizmos.DrawLine(transform.position, end);
        
    }
}
