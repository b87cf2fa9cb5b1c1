/*
 * Draws a wire sphere of radius 0.05 at the object's position; Unity draws gizmos only in the
 * editor.
 */
using UnityEngine;

public class gizmoSphere : MonoBehaviour {
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 0.05f);

		Vector3 scale = transform.localScale;
		
		if(scale.x > 1)
		{
			scale.x = scale.x - Mathf.Abs(1-scale.x)*0.4f;
		}
		else
		{
			scale.x = scale.x + Mathf.Abs(1-scale.x)*0.4f;
		}

		Gizmos.color = Color.red;
    }
}
