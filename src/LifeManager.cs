using UnityEngine;
using System;

/// <summary>
/// Lives, kept in PlayerPrefs. A failed stage costs a life, except within the first hour after the
/// first failure ever.
/// </summary>
public class LifeManager
{
	private const string LIVES_RECORD = "LivesRecord";
	private const string FIRST_FAILED_TIME_RECORD = "FirstFailedTimeRecord";
	private const string FIRST_FAILED_TRAINED_RECORD = "FirstFailedTrainedRecord";

	private const int DEFAULT_LIVES = 5;
	private const int FIRST_FAILED_FREE_SECONDS = 60 * 60;

	private static LifeManager _instance;

	public static LifeManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new LifeManager();
		}
		return _instance;
	}

	/// <summary>
	/// The first failure ever records its time (seconds since the Unix epoch); 0 means none yet.
	/// </summary>
	public void NotifyStageFailed()
	{
		if (PlayerPrefs.GetInt(FIRST_FAILED_TIME_RECORD, 0) == 0)
		{
			PlayerPrefs.SetInt(FIRST_FAILED_TIME_RECORD, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			PlayerPrefs.Save();
		}

		if (IsFirstFailling())
		{
			Debug.Log("NotifyStageFailed  first hour, no life lost");
			return;
		}

		int lives = PlayerPrefs.GetInt(LIVES_RECORD, DEFAULT_LIVES);
		if (lives > 0)
		{
			lives--;
		}
		PlayerPrefs.SetInt(LIVES_RECORD, lives);
		PlayerPrefs.Save();
		Debug.Log("NotifyStageFailed  lives=" + lives);
	}

	public bool IsFirstFailling()
	{
		int firstFailedTime = PlayerPrefs.GetInt(FIRST_FAILED_TIME_RECORD, 0);
		if (firstFailedTime == 0)
		{
			return false;
		}
		long elapsed = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - firstFailedTime;
		return (elapsed >= 0 && elapsed < FIRST_FAILED_FREE_SECONDS);
	}

	public bool IsFirstFailedTrained()
	{
		return (PlayerPrefs.GetInt(FIRST_FAILED_TRAINED_RECORD, 0) == 1);
	}

	public void SetFirstFailedTrained()
	{
		PlayerPrefs.SetInt(FIRST_FAILED_TRAINED_RECORD, 1);
		PlayerPrefs.Save();
	}
}
