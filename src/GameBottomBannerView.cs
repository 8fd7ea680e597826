using UnityEngine;

/// <summary>
/// The booster bar under the board. Booster i+1 unlocks at boostUnlockStages[i], and its button
/// sits at x = boostHintX + i * boostButtonWidth.
/// </summary>
public class GameBottomBannerView : MonoBehaviour {
	
	public int[] boostUnlockStages = new int[0];
	public int boostHintX = 0;
	public int boostHintY = 0;
	public int boostButtonWidth = 120;
	
	private const string BOOST_HINT_SHOWN_RECORD = "BoostHintShown";
	
	// Only boosters 1 to 4 have a hint message.
	private static readonly string[] BOOST_HINT_MESSAGES = {
		MessageWindow.MESSAGE_TRAINING_BOOSTER_EX_1,
		MessageWindow.MESSAGE_TRAINING_BOOSTER_EX_2,
		MessageWindow.MESSAGE_TRAINING_BOOSTER_EX_3,
		MessageWindow.MESSAGE_TRAINING_BOOSTER_EX_4
	};
	
	private static GameBottomBannerView _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static GameBottomBannerView GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// Shows the hint of the first booster that the current stage unlocks and that was not hinted
	/// yet, once ever (the flag is "BoostHintShown" + i, i the array index).
	/// </summary>
	public void CheckBoostHint() {
		int stage = UserManager.GetInstance().Stage;
		
		for (int i = 0; i < boostUnlockStages.Length && i < BOOST_HINT_MESSAGES.Length; i++) {
			if (boostUnlockStages[i] != stage) {
				continue;
			}
			if (PlayerPrefs.GetInt(BOOST_HINT_SHOWN_RECORD + i, 0) == 1) {
				continue;
			}
			
			MessageWindow.GetInstance().ShowBoostTrainingWindow(BOOST_HINT_MESSAGES[i], boostHintX + i * boostButtonWidth, boostHintY);
			
			PlayerPrefs.SetInt(BOOST_HINT_SHOWN_RECORD + i, 1);
			PlayerPrefs.Save();
			return;
		}
	}
}
