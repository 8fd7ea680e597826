using UnityEngine;
using System.Collections;

[RequireComponent( typeof( ParticleSystem ) )]

// Destroys or deactivates the object once its particles are no longer alive:
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void Start() 
	{
		StartCoroutine( "CheckIfAlive" );
	}
	
	IEnumerator CheckIfAlive()
	{
		for
		(
			;
			;
		)
		{
			// Polls twice a second. IsAlive(true) also counts particles of child systems.
			yield return new WaitForSeconds( 0.5f );
			
			if
			(
				!GetComponent<ParticleSystem>().IsAlive( true )
			)
			{
				// Deactivating keeps the object for reuse, while Destroy removes it. The break
				// ends the polling either way.
				if( OnlyDeactivate )
				{
					gameObject.SetActiveRecursively( false );
				}
				else
					GameObject.Destroy( gameObject );
				break;
			}
		}
	}
}
