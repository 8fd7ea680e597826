using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the Facebook friend list (Facebook id to name). Facebook is not rebuilt here, so the list
/// stays empty until something fills it.
/// </summary>
public class FacebookLeaderboardPannel : MonoBehaviour {
	
	public Dictionary<string, string> friends = new Dictionary<string, string>();
	
	private static FacebookLeaderboardPannel _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static FacebookLeaderboardPannel GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// Returns "" for an unknown id.
	/// </summary>
	public string GetFriendNameByFacebookId(string id) {
		string name;
		if (id != null && friends.TryGetValue(id, out name)) {
			return name;
		}
		return "";
	}
}
