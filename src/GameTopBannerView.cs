using UnityEngine;

/// <summary>
/// The banner above the board. bossCubeTargetAnchor is where boss bullets start from.
/// </summary>
public class GameTopBannerView : MonoBehaviour {
	
	public GameObject bossCubeTargetAnchor;
	
	private static GameTopBannerView _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static GameTopBannerView GetInstance() {
		return _instance;
	}
}
