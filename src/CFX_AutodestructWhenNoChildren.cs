/*
 * Destroys its own object on any frame where it has no children left.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{	
	void Update() 
	{
		if( transform.GetChildCount() == 0 )
			GameObject.Destroy( gameObject );
	}
}
