using UnityEngine;

/// <summary>
/// The UI root. The UI is 640 units wide and 960 high; taller screens have extra height.
/// </summary>
public class MyUIRoot : MonoBehaviour {
	
	public static float GAME_PANEL_SCALE = 1.0f;
	
	private bool _gameEnginePosSaved = false;
	private Vector3 _gameEnginePos;
	
	private static MyUIRoot _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static MyUIRoot GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// UI units per screen pixel.
	/// </summary>
	public float UICameraSize() {
		return 640f / Screen.width;
	}
	
	/// <summary>
	/// Half of the screen's height beyond 960 UI units, as AdBannerManager.WillDisplayAD computes it.
	/// </summary>
	public int GetMagicHeight() {
		return (int)((Screen.height * 640f / Screen.width - 960f) / 2);
	}
	
	/// <summary>
	/// The engine's position is remembered on the first call. With an ad banner the engine is
	/// raised by half the banner height (42), else it goes back.
	/// </summary>
	public void ResetGameEnginePos() {
		Transform engine = GameEngine.GetInstance().transform;
		if (!_gameEnginePosSaved) {
			_gameEnginePos = engine.localPosition;
			_gameEnginePosSaved = true;
		}
		
		if (AdBannerManager.WillDisplayAD()) {
			engine.localPosition = new Vector3(_gameEnginePos.x, _gameEnginePos.y + AdBannerManager.DEFINE_BANNER_HEIGHT / 2, _gameEnginePos.z);
		}
		else {
			engine.localPosition = _gameEnginePos;
		}
	}
}
