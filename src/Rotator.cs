/*
 * Turns this object rotateAngle degrees about its local z axis each frame, so its speed follows
 * the frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    
	public float rotateAngle;

	void Update()
	{
		transform.Rotate(Vector3.forward, rotateAngle);
	}
}
