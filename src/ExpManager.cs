/*
 * Converts between total experience and levels 1 to 100, where reaching level L+1 needs 50·L·(L+1)
 * total experience.
 */
using UnityEngine;

//===============================
//   经验
//===============================
public class ExpManager
{
	private const float EXP_FACTOR = 0.2f;

    public ExpManager()
	{
	}

	public static int ExpToLevel(int exp)
	{
		int level = 1;
		// For example, exp 150 passes the 100 threshold but not 300, so the result is level 2.
		while(exp >= level * 100 * (level + 1) / 2)
			++level;
		return level > 100 ? 100 : level;
	}

	public static int LevelToExp(int heroID, int level)
	{
		int exp;
		
		// Levels up to 20 keep a factor of 1, while level 50 scales the reward to 0.7.
		float expFactor = 1.2f - level * 1.0f / 100.0f;
		if(expFactor > 1)
			expFactor = 1;
		
		exp = (int)(EXP_FACTOR * expFactor * (level * 100) * (level + 1) / 2.0f);
		return UnityEngine.Random.Range((int)(exp * 0.9f), (int)(exp * 1.1f));
	}

	public static int LevelToExpEx(int heroID, int level)
	{ 
		return level * 100 * (level + 1) / 2 + 1;
	}
	
	public static float ExpToPercent(int exp)
	{
		int level = 1;
		while(exp >= level * 100 * (level + 1) / 2)
			++level;
		if(level > 100)
			return 1;
		// Gives progress within the current level, so exp 150 yields (150 − 100) / 200 = 0.25.
		return (exp * 1.0f - (level - 1) * 100 * (level - 1 + 1) / 2) / (level * 100);
	}
}
