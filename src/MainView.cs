using UnityEngine;

/// <summary>
/// The map view. Its position from the scene is remembered in Awake, so ResetPos can move it up
/// for the ad banner and back.
/// </summary>
public class MainView : MonoBehaviour {
	
	private Vector3 _originalPos;
	
	private static MainView _instance;
	
	void Awake () {
		_instance = this;
		_originalPos = transform.localPosition;
	}
	
	public static MainView GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// With an ad banner the view is raised by half the banner height (42), the same offset as the
	/// training banners.
	/// </summary>
	public void ResetPos() {
		if (AdBannerManager.WillDisplayAD()) {
			transform.localPosition = new Vector3(_originalPos.x, _originalPos.y + AdBannerManager.DEFINE_BANNER_HEIGHT / 2, _originalPos.z);
		}
		else {
			transform.localPosition = _originalPos;
		}
	}
}
