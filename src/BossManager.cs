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
	private bool _attackPending;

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
	/// Counts the player's moves on a boss stage; the boss's turn waits for the move's runs.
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
			_attackPending = true;
		}
	}

	/// <summary>
	/// Called by the cascade once the move's runs are being eliminated or gone: on the boss's turn
	/// the boss fires at no more fruits than the board holds.
	/// </summary>
	public void CheckPendingAttack()
	{
		if (!_attackPending)
		{
			return;
		}
		_attackPending = false;
		Debug.Log("BossManager attack after move " + _moveCounter);
		GameEngine engine = GameEngine.GetInstance();
		engine.InvokeBossAttack(System.Math.Min(BOSS_ATTACK_TARGETS, engine.GetFruitNumForBoss()), BOSS_BULLET_TYPES);
		_attacking = engine.BossAtttacking;
	}
}
