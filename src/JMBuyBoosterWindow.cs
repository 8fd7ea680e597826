using UnityEngine;

/// <summary>
/// The buy-booster window prefab's script: shows the icon of the booster being bought.
/// </summary>
public class JMBuyBoosterWindow : MonoBehaviour {
	
	public UISprite boosterIcon;
	
	private int _boosterIndex;
	
	public void SetBoosterIndex(int index) {
		_boosterIndex = index;
		boosterIcon.spriteName = "PropItem" + _boosterIndex;
	}
}
