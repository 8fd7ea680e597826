using UnityEngine;
using System;

/// <summary>
/// The limited-time offer lasts OFFER_HOURS from the first time it is asked about. Its start
/// (seconds since the Unix epoch) is kept in PlayerPrefs; 0 means not started.
/// </summary>
public class LimitTimeProductManager
{
	public const int OFFER_HOURS = 48;

	private const string OFFER_START_TIME_RECORD = "LimitOfferStartTimeRecord";
	private const string OFFER_NOTIFYED_RECORD = "LimitOfferNotifyedRecord";

	private static LimitTimeProductManager _instance;

	public static LimitTimeProductManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new LimitTimeProductManager();
		}
		return _instance;
	}

	public bool IsOfferEnable()
	{
		int startTime = PlayerPrefs.GetInt(OFFER_START_TIME_RECORD, 0);
		if (startTime == 0)
		{
			startTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			PlayerPrefs.SetInt(OFFER_START_TIME_RECORD, startTime);
			PlayerPrefs.Save();
		}
		long elapsed = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - startTime;
		return (elapsed >= 0 && elapsed < OFFER_HOURS * 60 * 60);
	}

	public bool OfferNotifyed
	{
		get { return (PlayerPrefs.GetInt(OFFER_NOTIFYED_RECORD, 0) == 1); }
		set
		{
			PlayerPrefs.SetInt(OFFER_NOTIFYED_RECORD, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
