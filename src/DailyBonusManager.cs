using UnityEngine;

/// <summary>
/// The daily bonus list. The number of items already checked is the record the game keeps.
/// </summary>
public class DailyBonusManager
{
	private const string CHECKED_NUM_RECORD = "DailyBonusCheckedNum";

	private static DailyBonusManager _instance;

	public static DailyBonusManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new DailyBonusManager();
		}
		return _instance;
	}

	/// <summary>
	/// Items are checked in order, so the next unchecked index is the checked count.
	/// </summary>
	public int GetNextUnCheckedItem()
	{
		return PlayerPrefs.GetInt(CHECKED_NUM_RECORD, 0);
	}
}
