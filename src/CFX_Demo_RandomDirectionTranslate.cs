using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{	
	public bool gravity = false;
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	private Vector3 dir;
	
	/// <summary>
	/// All three components are positive, so the direction starts in the positive octant. The axis
	/// then zeroes the unwanted parts. With the default forward axis only z remains, in the range 0
	/// to 1.
	/// </summary>
	void Start() 
	{
		// Initialize in random direction:
		dir = new Vector3
		(
			Random.Range(0f, 360f),
			Random.Range(0f, 360f),
			Random.Range(0f, 360f)
		).normalized;
		
		// We only want to randomize some axes.
		dir.Scale( axis );
		
		// Add a base direction to randomized directions.
		dir += baseDir;
	}
	
	void Update() 
	{
		// Run forward.
		transform.Translate( dir * speed * Time.deltaTime );
		
		// Add the effects of gravity:
		if( gravity )
			transform.Translate( Physics.gravity * Time.deltaTime );
	}
}
