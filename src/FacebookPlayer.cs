using UnityEngine;

/// <summary>
/// The player's Facebook side. _playerMDefault is the default profile material, set on the scene
/// object.
/// </summary>
public class FacebookPlayer : MonoBehaviour {
	
	public Material _playerMDefault;
	
	private static FacebookPlayer _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static FacebookPlayer GetInstance() {
		return _instance;
	}
}
