/*
 * Orbits the object around rotationCenter on world up; the static rotating flag pauses every
 * instance.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{	
	public static bool rotating = true;
	public Transform rotationCenter;
	public float speed = 30f;

	void Update() 
	{
		if( rotating )
			transform.RotateAround
			(
				rotationCenter.position,
				Vector3.up,
				speed * Time.deltaTime
			);
	}
}
