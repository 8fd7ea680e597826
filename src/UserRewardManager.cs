/*
 * Keeps whether the review reward has been given, as 1 or 0, under one PlayerPrefs key; a missing
 * key reads as not given.
 */
using UnityEngine;

/// <summary>
/// Rewards given to the player, kept in PlayerPrefs.
/// </summary>
public class UserRewardManager
{
	private const string REVIEW_REWARDED_RECORD = "ReviewRewardedRecord";

	private static UserRewardManager _instance;

	public static UserRewardManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new UserRewardManager();
		}
		return _instance;
	}

	public bool ReviewRewarded
	{
		get { return (PlayerPrefs.GetInt(REVIEW_REWARDED_RECORD, 0) == 1); }
		set
		{
			PlayerPrefs.SetInt(REVIEW_REWARDED_RECORD, value ? 1 : 0);
			// The flag is saved at once, so it outlasts a restart.
			PlayerPrefs.Save();
		}
	}
}
