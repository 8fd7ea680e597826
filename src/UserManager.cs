using UnityEngine;

/// <summary>
/// The player's session state. Stage is the stage being played; it is kept in memory only.
/// </summary>
public class UserManager
{
	private static UserManager _instance;

	public int Stage { get; set; } = 1;

	public static UserManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new UserManager();
		}
		return _instance;
	}
}
