using UnityEngine;

//===============================
//   The boss of boss stages
//===============================
public class BossManager
{
	// The boss attacks after every BOSS_ATTACK_MOVES moves, firing at BOSS_ATTACK_TARGETS fruits.
	private const int BOSS_ATTACK_MOVES = 3;
	private const int BOSS_ATTACK_TARGETS = 2;
	private const int BOSS_BULLET_TYPES = 3;

	private static BossManager _instance;
	private int _moveCounter;
	private bool _attacking;

	public static BossManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new BossManager();
		}
		return _instance;
	}

	/// <summary>
	/// True from the boss's turn until its last bullet has landed.
	/// </summary>
	public bool Attacking
	{
		get
		{
			if (_attacking && !GameEngine.GetInstance().BossAtttacking)
			{
				_attacking = false;
			}
			return _attacking;
		}
	}

	/// <summary>
	/// Counts the player's moves on a boss stage; on the boss's turn the boss attacks.
	/// </summary>
	public void UpdateAttackCounter()
	{
		if (StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_BOSS)
		{
			return;
		}
		_moveCounter++;
		if (_moveCounter % BOSS_ATTACK_MOVES == 0)
		{
			Debug.Log("BossManager attack after move " + _moveCounter);
			GameEngine.GetInstance().InvokeBossAttack(BOSS_ATTACK_TARGETS, BOSS_BULLET_TYPES);
			_attacking = GameEngine.GetInstance().BossAtttacking;
		}
	}
}
