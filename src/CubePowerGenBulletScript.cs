using UnityEngine;

/// <summary>
/// Flies from a cleared cube to TargetCubeScript and turns it into the power cube PowerType.
/// </summary>
public class CubePowerGenBulletScript : MonoBehaviour
{
	// Panel units per second.
	private const float BULLET_SPEED = 900.0f;

	public GameCube TargetCubeScript;
	public int PowerType;

	void Update()
	{
		if (TargetCubeScript == null)
		{
			Destroy(gameObject);
			return;
		}
		Vector3 way = TargetCubeScript.transform.localPosition - transform.localPosition;
		float step = BULLET_SPEED * Time.deltaTime;
		if (way.magnitude > step)
		{
			transform.localPosition = transform.localPosition + way.normalized * step;
			return;
		}
		TargetCubeScript.PowerToBeFlag = false;
		GameEngine.GetInstance().CubeAtPosition(TargetCubeScript.GetCOX(), TargetCubeScript.GetCOY(), PowerType, TargetCubeScript.gameObject);
		Destroy(gameObject);
	}
}
