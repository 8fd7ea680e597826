using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Profile pictures by Facebook id. Empty until something fills it.
/// </summary>
public class UserProfileImageManager : MonoBehaviour {
	
	public Dictionary<string, Texture2D> profiles = new Dictionary<string, Texture2D>();
	
	private static UserProfileImageManager _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static UserProfileImageManager GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// Returns null when no picture is kept for the id.
	/// </summary>
	public Texture2D GetProfile(string id) {
		Texture2D tex;
		if (id != null && profiles.TryGetValue(id, out tex)) {
			return tex;
		}
		return null;
	}
}
