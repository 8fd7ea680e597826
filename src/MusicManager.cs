using UnityEngine;

/// <summary>
/// Sound effects. There is no audio device here, so a played effect is only logged.
/// </summary>
public class MusicManager
{
	private static MusicManager _instance;

	public static MusicManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new MusicManager();
		}
		return _instance;
	}

	public void PlaySE(int id, int volume, int channel)
	{
		Debug.Log("PlaySE id=" + id + " volume=" + volume + " channel=" + channel);
	}
}
