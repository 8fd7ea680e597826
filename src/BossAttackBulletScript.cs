using UnityEngine;

/// <summary>
/// A boss bullet: flies to its target cube, counted in GameEngine.FlyingBossBullet while in
/// flight, then hits it and the cube is destroyed. Once the last bullet is down, the cubes above
/// the holes fall.
/// </summary>
public class BossAttackBulletScript : MonoBehaviour
{
	// World units per second.
	private const float BULLET_SPEED = 900.0f;

	private GameCube _targetCube;

	public void SetBulletType(int type)
	{
		UISprite sprite = GetComponent(typeof(UISprite)) as UISprite;
		sprite.spriteName = "BossBullet" + type;
	}

	public void SetTargetCube(GameCube cube)
	{
		_targetCube = cube;
		GameEngine.GetInstance().FlyingBossBullet++;
	}

	void Update()
	{
		// The bullet flies to its target and hits it; one whose target left the board first is spent.
		if (_targetCube != null)
		{
			Vector3 way = _targetCube.transform.position - transform.position;
			float step = BULLET_SPEED * Time.deltaTime;
			if (way.magnitude > step)
			{
				transform.position = transform.position + way.normalized * step;
				return;
			}
			if (!_targetCube.IsDestroying())
			{
				_targetCube.DestroyMeNormal(0);
			}
		}
		GameEngine engine = GameEngine.GetInstance();
		engine.FlyingBossBullet--;
		// After the attack's last bullet the board settles as after an elimination.
		if (!engine.BossAtttacking)
		{
			engine.StartCoroutine("DestroyingCubesStopCo");
		}
		Destroy(gameObject);
	}
}
