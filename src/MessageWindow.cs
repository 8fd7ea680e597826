/*
 * Builds, animates and destroys the game's pop-up windows, banners and tutorial hints, all as
 * children of one scene object reached through a static instance. Most Show methods follow one
 * pattern: return if their window already exists, call Hide to drop the plain message window,
 * instantiate a prefab at y 1136, then run a two-step iTween move to y -40 and then 0. iTween
 * calls back by method name on this object, so the show and close chains are strings that must
 * match the private callbacks. Update runs frame counters that close the stage target banner and
 * the splash time banner automatically. Tutorial state is split between magicStepIndex, which
 * links ShowStageTargetBanner to CheckNextTrainingStep, and per-stage PlayerPrefs flags.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {
	
	/// <summary>
	/// Booster unlock texts, meant as the message argument of ShowBoostUnlockWindow; the number in
	/// each name lines up with the index that method turns into a "PropItem" sprite.
	/// </summary>
	public const string MESSAGE_UNLOCK_BOOSTER_1 = "新道具解锁：魔棒。帮助你收集一颗魅力元素。";
	public const string MESSAGE_UNLOCK_BOOSTER_2 = "新道具解锁：收获+1。所有元素的可收集数+1";
	public const string MESSAGE_UNLOCK_BOOSTER_3 = "新道具解锁：五彩箭。帮助你收集同一色的所有魅力元素。";
	public const string MESSAGE_UNLOCK_BOOSTER_4 = "新道具解锁：火箭。帮助你收集一列魅力元素。";
	public const string MESSAGE_UNLOCK_BOOSTER_5 = "新道具解锁：+2步。当前关卡的步数+2。";
	
	/// <summary>
	/// Booster purchase texts, one per slot, kept next to the unlock texts so callers can pick a
	/// line by booster number.
	/// </summary>
	public const string MESSAGE_BUY_BOOSTER_1 = "当前关卡额外增加5步";
	public const string MESSAGE_BUY_BOOSTER_2 = "花费600银币购买3个魔棒道具";
	public const string MESSAGE_BUY_BOOSTER_3 = "匹配元素的时候周围元素收集数x2";
	public const string MESSAGE_BUY_BOOSTER_4 = "Reserved";
	
	/// <summary>
	/// Confirmation and notice texts meant for ShowMessage or ShowWarning, which put the string
	/// into the window's "Message-Label".
	/// </summary>
	public const string MESSAGE_QUIT_LEVEL = "放弃本局，你将会失去当前生命，确认？";
	public const string MESSAGE_QUIT_GAME = "确认要退出游戏吗？";
	public const string MESSAGE_ALL_LEVELS_CLEAR = "可以啊，已经通过所有关卡，新的版本会很快升级，请稍候！";
	
	/// <summary>
	/// Tutorial prompts for booster training, suited to ShowTrainingBanner or
	/// ShowBoostTrainingWindow, which take free text.
	/// </summary>
	public const string MESSAGE_TRAINING_BOOSTER_1 = "点击一颗元素来收集它";
	public const string MESSAGE_TRAINING_BOOSTER_2 = "点击一颗元素来收集那一行";
	public const string MESSAGE_TRAINING_BOOSTER_3 = "点击一颗元素来收集所有同色的那些元素";
	public const string MESSAGE_TRAINING_BOOSTER_EX_1 = "点击新道具“魔棒”来使用";
	public const string MESSAGE_TRAINING_BOOSTER_EX_2 = "点击新道具“收割机”来使用";
	public const string MESSAGE_TRAINING_BOOSTER_EX_3 = "点击新道具“五彩箭”来使用";
	public const string MESSAGE_TRAINING_BOOSTER_EX_4 = "点击新道具“收获+1”来使用";
	
	/// <summary>
	/// Result texts for sharing and purchase flows, shown as one-line messages in the plain message
	/// or warning window.
	/// </summary>
	public const string MESSAGE_SHARE_REWARD = "分享成功，生命已经充满，祝游戏愉快！";
	public const string MESSAGE_PROCESSING_PREVIOUS_REQUEST = "正在处理上一次购买请求，请稍候！";
	
	public const string MESSAGE_PURCHASE_RESTORE_FAILED = "恢复失败，请重试！";
	public const string MESSAGE_PURCHASE_FAILED = "购买失败，请重试！";
	public const string MESSAGE_PURCHASE_SUCCEED = "购买成功，祝游戏愉快！";
	public const string MESSAGE_PURCHASE_LIMIT_OFFER_SUCCEED = "购买成功，所有道具已添加到游戏中，感谢购买！";
	
	/// <summary>
	/// Texts for life refills and coin exchange results, used the same way as the purchase result
	/// strings above.
	/// </summary>
	public const string MESSAGE_LIFE_REFILLED = "生命已充满，祝游戏愉快！";
	public const string MESSAGE_LIFE_FULL_NONEED_REFILL = "你的生命值是满的，不需要再充值。";
	public const string MESSAGE_LIFE_EXPANDED = "最大生命值已扩充，并已充满所有生命，祝游戏愉快！";
	public const string MESSAGE_BUY_COINS_SUCCEED = "银币兑换成功，祝游戏愉快！";

	/// <summary>
	/// Prefabs set in the Unity inspector. Each Show method passes its prefab straight to
	/// Instantiate and then looks up named children such as "Message-Label" or "icon", so a
	/// replacement prefab must keep those child names.
	/// </summary>
	public GameObject messageWindowPrefab;
	public GameObject warningWindowPrefab;
	public GameObject purchaseDiamondsWindowPrefab;
	public GameObject purchaseCoinsWindowPrefab;
	public GameObject lifePurchaseWindowPrefab;
	public GameObject stageFailedWindowPrefab;
	public GameObject friendAppRequestWindowPrefab;
	public GameObject settingWindowPrefab;
	public GameObject crossPromitionWindowPrefab;
	public GameObject miikWindowPrefab;
	public GameObject dailySpinWindowPrefab;
	public GameObject limitOfferWindowPrefab;
	public GameObject stageTargetBannerPrefab;
	public GameObject splashTimeBannerPrefab;
	public GameObject pauseWindowPrefab;
	public GameObject reviewWindowPrefab;
	public GameObject purchaseBoosterWindowPrefab;
	public GameObject trainingBoosterPrefab;
	public GameObject boostPurchasePrefab;
	public GameObject emailWindowPrefab;
	public GameObject firstPurchaseWindowPrefab;
	public GameObject fMessageWindowPrefab;
	public GameObject trainingWindowPrefab;
	public GameObject trainingWindowExPrefab;
	public GameObject trainingImageWindowExPrefab;	
	public GameObject boostUnlockMessagePrefab;
	public GameObject boostTrainingPrefab;
	public GameObject bossStageSelectorWindowPrefab;
	public GameObject touchToUseWindowPrefab;
	public GameObject OutMovesWindowPrefab;
	public GameObject dailyBonusWindowPrefab;
	public GameObject bonusFlashWindowPrefab;
	public GameObject firstPurchaseFlashWindowPrefab;
	public GameObject christmasPurchaseWindowPrefab;
	public GameObject christmasPurchaseFlashWindowPrefab;
	public GameObject buyBoosterWindowPrefab;
	
	/// <summary>
	/// Optional outer dialog. CloseDialog slides it out and destroys it, DialogOn reports whether
	/// it exists, and ShowWarning and ShowMessage destroy it at once.
	/// </summary>
	private GameObject _dialog;
	
	// Purchase Map
	private GameObject _diamondPurchaseWindow;
	/// <summary>
	/// One field per kind of window. A field stays non-null from instantiation until its Close path
	/// destroys the object, and its Show method returns early while it is non-null, so each kind
	/// has at most one live instance.
	/// </summary>
	private GameObject _coinsPurchaseWindow;
	private GameObject _lifePurchaseWindow;
	private GameObject _stageFailedWindow;
	private GameObject _stagePlayDialog;
	private GameObject _friendAppRequestWindow;
	
	private GameObject _backupDialog;
	
	private GameObject _settingWindow;
	private GameObject _crossPromotionWindow;
	private GameObject _miikWindow;
	private GameObject _dailySpinWindow;
	private GameObject _LimitOfferWindow;
	private GameObject _stageTargetBanner;	
	private GameObject _splashTimeBannerObject;
	private GameObject _pauseWindow;
	private GameObject _reviewWindow;
	private GameObject _boostPurchaseWindow;
	private GameObject _purchaseBoosterWindow;
	private GameObject _trainingBoosterWindow;
	private GameObject _emailWindow;
	private GameObject _firstPurchaseWindow;
	private GameObject _fMessageWindow;	
	private GameObject _trainingWindow;
	private GameObject _boostUnlockMessageWindow;
	private GameObject _boostTrainingWindow;
	private GameObject _bossStageSelectorWindow;
	private GameObject _touchToUseWindow;
	private GameObject _outMovesWindow;
	private GameObject _dailyBonusWindow;
	private GameObject _bonusFlashWindow;
	private GameObject _firstPurchaseFlashWindow;
	private GameObject _christmasPurchaseWindow;
	private GameObject _christmasPurchaseFlashWindow;
	private GameObject _buyBoosterWindow;
	
	/// <summary>
	/// Local z values for each kind of window. A window keeps its z during its tweens, so windows
	/// open at once are ordered by these values; some kinds share a value, such as -56 or -85.
	/// </summary>
	private const int MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE = -58;
	private const int MESSAGE_WINDOW_Z_ORDER = -60;	
	private const int MESSAGE_WINDOW_Z_SETTING_WINDOW = -80;
	private const int MESSAGE_WINDOW_Z_CROSSPROMOTION_WINDOW = -80;
	private const int MESSAGE_WINDOW_Z_ORDER_1 = -56;	
	private const int MESSAGE_WINDOW_Z_ORDER_7 = -57;	
    private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_BOOSTER = -79;
    private const int MESSAGE_WINDOW_Z_ORDER_8 = -85;
    private const int MESSAGE_WINDOW_Z_ORDER_9 = -59;
	private const int MESSAGE_WINDOW_Z_ORDER_12 = -62;
    private const int MESSAGE_WINDOW_Z_ORDER_WARNING_WINDOW = -85;
	private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE = -70;
	private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_CORNS = -69;
	private const int MESSAGE_WINDOW_Z_ORDER_EMAIL = -56;	
	private const int MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE = -56;	
	private const int MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE = -56;	
	private const int MESSAGE_WINDOW_Z_ORDER_WARNING = -85;
	
	private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_COINS = -66;
	private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS = -70;
	
	private const int MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK = -68;
	private const int MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING = -61;
	private const int MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR = -55;	
	private const int MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE = -54;
	private const int MESSAGE_WINDOW_Z_ORDER_OUT_MOVES = -58;
	private const int MESSAGE_WINDOW_Z_ORDER_TRAINING = -66;
	
	private const int MESSAGE_WINDOW_Z_DAILY_BONUS = -62;
	
	private const int MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH = -73;
	
	private const int MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SPLASH = -73;
	
	private const int MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE = -56;
	private const int MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SPLASH = -73;
	private const int MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER = -72;
	
	/// <summary>
	/// The plain message or warning window. Only Hide destroys it, and almost every Show method
	/// calls Hide first, so opening any other window removes it.
	/// </summary>
	private GameObject _window;
	private GameObject _purchaseWindow;
	/// <summary>
	/// Set in Start. GetInstance returns null if called before this component's Start has run.
	/// </summary>
	private static MessageWindow _instance;
	
    /// <summary>
    /// Codes stored in _type and read through Type. ShowWarning stores 3, ShowMessage stores
    /// whatever the caller passes, and the purchase, friend request and stage failed windows store
    /// 4.
    /// </summary>
    public const int MESSAGE_WINDOW_NEW_GAME_CONFIRM = 1;
	public const int MESSAGE_WINDOW_BUY_CORNS_CONFIRM = 2;
	public const int MESSAGE_WINDOW_WARNING = 3;
	public const int MESSAGE_WINDOW_PRUCHASE_CORNS = 4;
	public const int MESSAGE_WINDOW_PURCHASE_IN_GAME = 5;
	public const int MESSAGE_WINDOW_CUSTOMER_REVIEW = 6;
	public const int MESSAGE_WINDOW_EXIT_GAME_CONFIRM = 7;
	public const int MESSAGE_WINDOW_QUIT_GAME = 8;
	public const int MESSAGE_WINDOW_GIVE_UP_GAME = 9;
	public const int MESSAGE_WINDOW_FACEBOOK_LOGIN = 10;
	private int bonus;
	private int _type;
	
	/// <summary>
	/// Splash time banner timer. The flag turns on when the banner finishes sliding in, and Update
	/// then counts frames in the index.
	/// </summary>
	private bool _splashTimeBanner = false;
	private int _splashTimeBannerIndex = 0;	
	
	/// <summary>
	/// trainingTargetPos keeps the banner y after offsets. magicStepIndex is 1 while a stage
	/// tutorial waits for its follow-up hint and 2 once CheckNextTrainingStep has shown it.
	/// </summary>
	private int trainingTargetPos = 0;
	private int magicStepIndex = 0;
	
	/// <summary>
	/// Holds the timed argument of the last training banner. Timed banners skip the 42 unit ad
	/// offset.
	/// </summary>
	private bool _timedFlag;
	
	/// <summary>
	/// Set by each training banner show and cleared by CloseTrainingBanner, which does nothing
	/// while this is false.
	/// </summary>
	private bool _trainingBannerShow = false;
	
	/// <summary>
	/// Image codes for ShowImageTrainingBannerEx, each mapped there to one sprite name; a code with
	/// no case leaves the prefab's default icon.
	/// </summary>
	private const int TRAING_IMAGE_FLOWER = 1;
	private const int TRAING_IMAGE_EGG = 2;
	private const int TRAING_IMAGE_ENEMY = 3;
	private const int TRAING_IMAGE_KEY = 4;
	private const int TRAING_IMAGE_BUG = 5;
	private const int TRAING_IMAGE_TRAPPED = 6;
	private const int TRAING_IMAGE_TRAPPED_IN_MUD = 7;
	private const int TRAING_IMAGE_FIX_BORDER = 8;
	private const int TRAING_IMAGE_BEANS = 9;
	private const int TRAING_IMAGE_COLOR_MUSK = 10;
	private const int TRAING_IMAGE_MUSK = 11;
	private const int TRAING_IMAGE_BORDER = 12;
	private const int TRAING_IMAGE_SAND = 13;
	private const int TRAING_IMAGE_HONEY = 14;
	private const int TRAING_IMAGE_BUBBLE = 15;
	private const int TRAING_IMAGE_BALL = 16;
	private const int TRAING_IMAGE_PIGGY = 17;
	private const int TRAING_IMAGE_SUPER_BLOCK = 18;
	private const int TRAING_IMAGE_BOMB5 = 19;
	private const int TRAING_IMAGE_SPREAD_ICE = 20;
	private const int TRAING_IMAGE_CANDY_BOX = 21;
	private const int TRAING_IMAGE_HAT = 22;
	private const int TRAING_IMAGE_BALL_POT = 23;
	private const int TRAING_IMAGE_EGGY = 24;
	private const int TRAING_IMAGE_PUMPKIN = 25;
	private const int TRAING_IMAGE_FOAM_FIX = 27;
	private const int TRAING_IMAGE_CANDY_POT = 28;
	private const int TRAING_IMAGE_WASHER = 29;
	private const int TRAING_IMAGE_DIAMOND = 30;
	private const int TRAING_IMAGE_FOAM_NORMAL = 31;
	private const int TRAING_IMAGE_CHAIN = 32;
	private const int TRAING_IMAGE_FOAM_1 = 33;
	private const int TRAING_IMAGE_WINDMILL = 34;
	private const int TRAING_IMAGE_UFO = 35;
	private const int TRAING_IMAGE_MUD = 36;
	
	/// <summary>
	/// Stage target banner timer. Update increases _bannerIndex each frame while _showBanner is
	/// true. _bannerClosing blocks a second close tween while one is running.
	/// </summary>
	private bool _showBanner = false;
	private int _bannerIndex = 0;
	/// <summary>
	/// Frames the stage target banner stays up after its slide-in; Update closes it when the
	/// counter passes this, so after 121 frames.
	/// </summary>
	public const int BANNER_FRAME_MAX = 120;
	private bool _bannerClosing;
	
	/// <summary>
	/// PlayerPrefs key prefix for stage tutorial flags; stage 21 is stored under
	/// "StageTrainedRecordPrefix21" with value 1 once trained.
	/// </summary>
	private const string STAGE_TRAINED_RECORD_PREFIX = "StageTrainedRecordPrefix";
	private bool _showingStageTargetBanner;
		
	// cross promotion
	private int _crossPromotionIndex = 0;
	
	/// <summary>
	/// Bonus kinds accepted by ShowBonusFlashWindow, each choosing an icon sprite and a fixed icon
	/// scale there.
	/// </summary>
	public const int BONUS_TYPE_COINS = 1;
	public const int BONUS_TYPE_DIAMOND = 2;
	public const int BONUS_TYPE_PROP1 = 3;
	public const int BONUS_TYPE_PROP2 = 4;
	public const int BONUS_TYPE_PROP3 = 5;
	public const int BONUS_TYPE_PROP4 = 6;
	public const int BONUS_TYPE_LIFE = 7;
	
	/// <summary>
	/// Publishes this component as the shared instance. Unity calls Start once before the first
	/// Update, so other scripts can reach it from then on.
	/// </summary>
	void Start () {
		_instance = this;
	}
	
	/// <summary>
	/// Returns the instance stored by Start, or null before Start has run.
	/// </summary>
	public static MessageWindow GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// Replaces any plain window with a warning. Hide removes the previous _window, and any outer
	/// _dialog is destroyed at once with no tween. The new window is placed directly at its resting
	/// position with no slide-in.
	/// </summary>
	public void ShowWarning(string message) {
		Hide();
		
		if (_dialog != null) {
			Destroy(_dialog);
			_dialog = null;
		}
		
		// Parent is set first, then scale and position are overwritten, so the prefab's own
		// transform values do not carry over into this window's local space.
		_window = (GameObject) Instantiate(warningWindowPrefab);
		
		_window.transform.parent = transform;
		_window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_window.transform.localPosition = new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_WARNING_WINDOW);
		
		// The prefab must have a direct child named "Message-Label" with a UILabel, or the
		// assignment below throws.
		UILabel _messageLabel = _window.transform.Find("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
		_messageLabel.text = message;
		
		_type = MESSAGE_WINDOW_WARNING;
	}
	
	/// <summary>
	/// Same flow as ShowWarning but uses the generic message prefab and records the caller's type
	/// code, which callers later read through Type to decide what a button press means.
	/// </summary>
	public void ShowMessage(string title, string message, int type) {
		Hide();
		
        if (_dialog != null) {
            Destroy(_dialog);
            _dialog = null;
        }
	
		_window = (GameObject) Instantiate(messageWindowPrefab);
		
		_window.transform.parent = transform;
		_window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_window.transform.localPosition = new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_WARNING_WINDOW);
		
		UILabel _messageLabel = _window.transform.Find("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
		
		_messageLabel.text = message;
		
		// A caller passing 7 gets Type 7, MESSAGE_WINDOW_EXIT_GAME_CONFIRM; the code is stored as
		// given and not checked.
		_type = type;
	}
	
	/// <summary>
	/// Slides the outer dialog out in two steps: down to y -40 over 0.2 seconds, then up to y 1136,
	/// then OnOutComplete2 destroys it. Does nothing if there is no dialog.
	/// </summary>
	public void CloseDialog() {
		if (_dialog != null) {
			iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0.0f, -boundValue, -8.0f), "time", tweenTime, "islocal", true, "onComplete", "OnOutComplete1", "onCompleteTarget", gameObject));
		}
	}
	
	/// <summary>
	/// Second step of CloseDialog, started by name from the first tween's onComplete.
	/// </summary>
	private void OnOutComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0, 1136.0f, -8.0f), "time", tweenTime, "islocal", true, "onComplete", "OnOutComplete2", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Last step of CloseDialog. It checks for null again because the dialog can be destroyed
	/// elsewhere while the tweens run.
	/// </summary>
	private void OnOutComplete2() {
		Debug.Log("OnOutComplete2 enter");
		
		if (_dialog != null) {
			Debug.Log("OnOutComplete2 destroy dialog");
			Destroy(_dialog);
			_dialog = null;
		}
	}	
	
	#region Booster purchase window
	
	/// <summary>
	/// Shared timing for all tweens: each step takes 0.2 seconds, and windows dip or rise to y -40
	/// before settling or leaving, so each full show or close takes 0.4 seconds.
	/// </summary>
	private float tweenTime = 0.2f;
	private float boundValue = 40.0f;
	/// <summary>
	/// Starts the two-step slide-out of the boost purchase window, down to y -40 and then up to y
	/// 1400, then destroys it and closes the outer dialog. The field stays set until the end, so
	/// ShowBoostPurchaseWindow is blocked during the 0.4 second exit.
	/// </summary>
	public void CloseBoostPurchaseWindow() {
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_boostPurchaseWindow, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnCloseBoostPurchaseWindowComplete1", "onCompleteTarget", gameObject));
	}	
	
	private void OnCloseBoostPurchaseWindowComplete1() {
		iTween.MoveTo(_boostPurchaseWindow, iTween.Hash("position", new Vector3(0, 1400.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnCloseBoostPurchaseWindowComplete2", "onCompleteTarget", gameObject));	
	}		
	
	/// <summary>
	/// Destroys the window only after the exit tweens finish, then runs CloseDialog so any outer
	/// dialog leaves with it.
	/// </summary>
	private void OnCloseBoostPurchaseWindowComplete2() {
		if (_boostPurchaseWindow != null) {
			Destroy(_boostPurchaseWindow);
			_boostPurchaseWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Booster slot the boost purchase window was opened for, read back by other code through
	/// BackBoostIndex. Starts at 1.
	/// </summary>
	private int _backBoostIndex = 1;
	private int purchaseBoosterIndex = 1;
	
	public int BackBoostIndex {
		get {
			return _backBoostIndex;
		}
	}
	
	/// <summary>
	/// Opens the purchase window for one booster slot. The slot picks the icon sprite and the shown
	/// price, so slot 3 shows "PropItem3" with price 36; any slot outside 1 to 5 keeps the prefab's
	/// icon and price.
	/// </summary>
	public void ShowBoostPurchaseWindow(int boostIndex) {
		// Guard that keeps a second tap from stacking another window while one is open or still
		// sliding out.
		if (_boostPurchaseWindow != null) {
			return;
		}
		
		Hide();
		
		_backBoostIndex = boostIndex;
		
		_boostPurchaseWindow = (GameObject) Instantiate(boostPurchasePrefab);
		
		_boostPurchaseWindow.transform.parent = transform;
		_boostPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_boostPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE);
		
		UISprite _boostIcon = _boostPurchaseWindow.transform.Find("boostIcon").GetComponent(typeof(UISprite)) as UISprite;
		UILabel _priceLabel = _boostPurchaseWindow.transform.Find("price-Label").GetComponent(typeof(UILabel)) as UILabel;
		
		switch (boostIndex) {
		case 1:
			_boostIcon.spriteName = "PropItem1";
			_priceLabel.text = "15";
			break;
		case 2:
			_boostIcon.spriteName = "PropItem2";
			_priceLabel.text = "24";
			break;
		case 3:
			_boostIcon.spriteName = "PropItem3";
			_priceLabel.text = "36";
			break;
		case 4:
			_boostIcon.spriteName = "PropItem4";
			_priceLabel.text = "24";
			break;
		case 5:
			_boostIcon.spriteName = "PropItem5";
			_priceLabel.text = "15";
			break;			
		}
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		// Slide-in: from y 1136 to -40, then OnBoostPurchaseWindowInComplete1 settles it at 0.
		iTween.MoveTo(_boostPurchaseWindow, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnBoostPurchaseWindowInComplete1", "onCompleteTarget", gameObject));
	}	
	
	private void OnBoostPurchaseWindowInComplete1() {
		iTween.MoveTo(_boostPurchaseWindow, iTween.Hash("position", new Vector3(0, 0.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnBoostPurchaseWindowInComplete2", "onCompleteTarget", gameObject));	
	}	
	
	/// <summary>
	/// End of the slide-in chain; it exists so the second tween has a callback to name.
	/// </summary>
	private void OnBoostPurchaseWindowInComplete2() {
		return;
	}		
	
	#endregion
	
	#region Custom review
	
	/// <summary>
	/// Two-step slide-out of the review window, ending in OnCloseReviewWindowComplete2, which
	/// destroys it and closes the outer dialog.
	/// </summary>
	public void CloseReviewWindow() {
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnCloseReviewWindowComplete1", "onCompleteTarget", gameObject));
	}	
	
	private void OnCloseReviewWindowComplete1() {
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnCloseReviewWindowComplete2", "onCompleteTarget", gameObject));	
	}		
	
	private void OnCloseReviewWindowComplete2() {
		if (_reviewWindow != null) {
			Destroy(_reviewWindow);
			_reviewWindow = null;
		}
		
		CloseDialog();
	}
	
	/// <summary>
	/// Opens the review prompt; OnCloseBannerComplete2 calls it on qualifying stages once the stage
	/// target banner has gone.
	/// </summary>
	public void ShowReviewWindow() {
		if (_reviewWindow != null) {
			return;
		}
		
		Hide();
		_reviewWindow = (GameObject) Instantiate(reviewWindowPrefab);
		
		_reviewWindow.transform.parent = transform;
		_reviewWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_reviewWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_1);		
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnReviewWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Settles the review window at y 0 and at the same time moves its z from -56 to -60, the value
	/// MESSAGE_WINDOW_Z_ORDER.
	/// </summary>
	private void OnReviewWindowInComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnReviewWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnReviewWindowInComplete2() {
		return;	
	}		
	
	#endregion
	
	#region Pause window
	
	/// <summary>
	/// Closes the pause window at once with no slide-out, then resumes the game, so play continues
	/// on the same frame the close is requested.
	/// </summary>
	public void ClosePauseWindow() {		
		if (_pauseWindow != null) {
			Destroy(_pauseWindow);
			_pauseWindow = null;
		}
		
		CloseDialog();
		GameEngine.GetInstance().GameResume();
	}
	
	/// <summary>
	/// Slide-out variant for the pause window: moves it to y 1400 and hands over to
	/// OnClosePauseWindowComplete2, which destroys it and resumes play.
	/// </summary>
	private void OnClosePauseWindowComplete1() {
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnClosePauseWindowComplete2", "onCompleteTarget", gameObject));	
	}		
	
	private void OnClosePauseWindowComplete2() {
		if (_pauseWindow != null) {
			Destroy(_pauseWindow);
			_pauseWindow = null;
		}
		
		CloseDialog();
		GameEngine.GetInstance().GameResume();
	}
	
	/// <summary>
	/// Pauses the game before the window exists, so play is already frozen while it slides in. The
	/// guard stops a second call from pausing again while the window is open.
	/// </summary>
	public void ShowPauseWindow() {
		if (_pauseWindow != null) {
			return;
		}
		
		Hide();
		GameEngine.GetInstance().GamePause();
		
		_pauseWindow = (GameObject) Instantiate(pauseWindowPrefab);
		
		_pauseWindow.transform.parent = transform;
		_pauseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_pauseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_1);		
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnPauseWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnPauseWindowInComplete1() {
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnPauseWindowInComplete2", "onCompleteTarget", gameObject));	
	}	
	
	private void OnPauseWindowInComplete2() {
		return;	
	}		
		
	#endregion
	
	#region Splash time banner
	
	/// <summary>
	/// Starts the splash time banner's two-step exit. Update calls this after the banner has been
	/// up for 61 frames.
	/// </summary>
	public void CloseSplashTimeBanner() {
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnCloseSplashTimeBannerComplete1", "onCompleteTarget", gameObject));
	}	

	private void OnCloseSplashTimeBannerComplete1() {
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnCloseSplashTimeBannerComplete2", "onCompleteTarget", gameObject));	
	}		
	
	/// <summary>
	/// Once the banner is gone, tells GameEngine that splash time can start, so the timed phase
	/// only begins after the banner has left.
	/// </summary>
	private void OnCloseSplashTimeBannerComplete2() {
		if (_splashTimeBannerObject != null) {
			Destroy(_splashTimeBannerObject);
			_splashTimeBannerObject = null;
		}
		
		CloseDialog();
		GameEngine.GetInstance().NotifySplashTimeStart();
	}
	
	/// <summary>
	/// Shows the splash time banner; the auto-close timer only starts when the slide-in completes
	/// in OnSplashTimeBannerInComplete2.
	/// </summary>
	public void ShowSplashTimeBanner() {
		if (_splashTimeBannerObject != null) {
			return;
		}
		
		Hide();	
		
		_splashTimeBannerObject = (GameObject) Instantiate(splashTimeBannerPrefab);
		
		_splashTimeBannerObject.transform.parent = transform;
		_splashTimeBannerObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_splashTimeBannerObject.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_1);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnSplashTimeBannerInComplete1", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Settles the banner at y 0 and moves its z from -56 to MESSAGE_WINDOW_Z_ORDER, -60.
	/// </summary>
	private void OnSplashTimeBannerInComplete1() {
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnSplashTimeBannerInComplete2", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Starts the frame counter that Update uses to close the banner. The count is in frames, so
	/// the time on screen depends on frame rate.
	/// </summary>
	private void OnSplashTimeBannerInComplete2() {
		_splashTimeBanner = true;
		_splashTimeBannerIndex = 0;
	}	
	
	#endregion
	
	/// <summary>
	/// True while any of the three training banner variants is on screen, since all of them use
	/// _trainingWindow.
	/// </summary>
	public bool IsShowTrainingBanner() {
		return _trainingWindow!=null;
	}
	
	/// <summary>
	/// Shows a text tutorial banner at a given spot with no slide-in. The guard means a new banner
	/// is ignored while another training banner is still up, so callers must close the old one
	/// first.
	/// </summary>
	public void ShowTrainingBannerEx(string text, bool timed, int targetX, int targetY) {
		
		// Checked before _trainingBannerShow and Hide, so an ignored call changes no state.
		if (_trainingWindow != null) {
			return;
		}
		
		_trainingBannerShow = true;
		Hide();
		Debug.Log("ShowTrainingBannerEx  enter");
	
		// Stored for later reads; it also decides below whether the ad offset is added.
		_timedFlag = timed;
		
		// Shifts the banner 20 units up. For example, a targetY of -56 becomes -36, and then 6 if
		// the 42 unit ad offset below also applies.
		targetY += 20;
		trainingTargetPos = targetY;
        if (!timed && AdBannerManager.WillDisplayAD()) {
            trainingTargetPos += 42;
            targetY += 42;
        }	
		
		// Built at y 1136 like the other windows, but moved straight to the target at the end of
		// this method, so it never animates.
		_trainingWindow = (GameObject) Instantiate(trainingWindowExPrefab);
		
		_trainingWindow.transform.parent = transform;
		_trainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_trainingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING);
		
		UILabel _messageLabel = _trainingWindow.transform.Find("message").GetComponent(typeof(UILabel)) as UILabel;
		_messageLabel.text = text;
		
		// Final position uses the adjusted y. With targetX 0 and targetY 0, timed, the banner sits
		// at (0, 20).
		_trainingWindow.transform.localPosition = new Vector3(targetX, targetY, MESSAGE_WINDOW_Z_ORDER_TRAINING);
	}
	
	/// <summary>
	/// Same flow as ShowTrainingBannerEx with an extra icon chosen by imageType. Callers pass the
	/// TRAING_IMAGE codes, for example TRAING_IMAGE_SAND gives "CubeSand2".
	/// </summary>
	public void ShowImageTrainingBannerEx(string text, bool timed, int targetX, int targetY, int imageType) {
		if (_trainingWindow != null) {
			return;
		}
		
		_trainingBannerShow = true;
		Hide();
		Debug.Log("ShowImageTrainingBannerEx  enter");
	
		_timedFlag = timed;
		
		// Adds the same 20 unit offset as ShowTrainingBannerEx, so plain and image banners line up
		// for the same target.
		targetY += 20;
		trainingTargetPos = targetY;
        if (!timed && AdBannerManager.WillDisplayAD()) {
            trainingTargetPos += 42;
            targetY += 42;
        }	

		_trainingWindow = (GameObject) Instantiate(trainingImageWindowExPrefab);
		
		_trainingWindow.transform.parent = transform;
		_trainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_trainingWindow.transform.localPosition =
			new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING);
		
		// The prefab must have a direct child "icon" with a UISprite; the direct cast throws if
		// the component is of another type.
		UISprite _messageIcon = (UISprite) _trainingWindow.transform.Find("icon").GetComponent(typeof(UISprite));
		
		// Maps each image code to a sprite name in the atlas. A code with no case, such as 26,
		// keeps the prefab's sprite.
		switch (imageType) {
		case TRAING_IMAGE_FLOWER:
			_messageIcon.spriteName = "cubeFlower3";
			break;
		case TRAING_IMAGE_EGG:
			_messageIcon.spriteName = "cubeEgg4";
			break;
		case TRAING_IMAGE_ENEMY:
			_messageIcon.spriteName = "CubeEnemy3";
			break;
		case TRAING_IMAGE_KEY:
			_messageIcon.spriteName = "CubeDiamond";
			break;
		case TRAING_IMAGE_BUG:
			_messageIcon.spriteName = "CubeBug";
			break;
		case TRAING_IMAGE_TRAPPED:
			_messageIcon.spriteName = "TrappedAll";
			break;
		case TRAING_IMAGE_TRAPPED_IN_MUD:
			_messageIcon.spriteName = "TrappedAllInMude";
			break;
		case TRAING_IMAGE_FIX_BORDER:
			_messageIcon.spriteName = "CubeBlockBorderFix";
			break;		
		case TRAING_IMAGE_BEANS:
			_messageIcon.spriteName = "cubePumpkin4";
			break;
		case TRAING_IMAGE_COLOR_MUSK:
			_messageIcon.spriteName = "CubeColorMusk";
			break;
		case TRAING_IMAGE_MUSK:
			_messageIcon.spriteName = "CubeMusk1";
			break;
		case TRAING_IMAGE_BORDER:
			_messageIcon.spriteName = "CubeBlockBorder1";
			break;			
		case TRAING_IMAGE_SAND:
			_messageIcon.spriteName = "CubeSand2";
			break;
		case TRAING_IMAGE_HONEY:
			_messageIcon.spriteName = "CubeHoney";
			break;
		case TRAING_IMAGE_BUBBLE:
			_messageIcon.spriteName = "CubeMud1";
			break;
		case TRAING_IMAGE_BALL:
			_messageIcon.spriteName = "CubeBallGather";
			break;
		case TRAING_IMAGE_PIGGY:
			_messageIcon.spriteName = "CubePiggyGather";
			break;
		case TRAING_IMAGE_SUPER_BLOCK:
			_messageIcon.spriteName = "CubePowerSuper";
			break;
		case TRAING_IMAGE_BOMB5:
			_messageIcon.spriteName = "CubePowerBomb5";
			break;
		case TRAING_IMAGE_SPREAD_ICE:
			_messageIcon.spriteName = "CubeSpreadIce";
			break;
		case TRAING_IMAGE_CANDY_BOX:
			_messageIcon.spriteName = "CubeCandyBox1";
			break;
		case TRAING_IMAGE_HAT:
			_messageIcon.spriteName = "CubeHatAll";
			break;
		case TRAING_IMAGE_BALL_POT:
			_messageIcon.spriteName = "CubeBallSpot";
			break;
		case TRAING_IMAGE_EGGY:
			_messageIcon.spriteName = "CubeEggy-1";
			break;
		case TRAING_IMAGE_PUMPKIN:
			_messageIcon.spriteName = "cubePumpkin2";
			break;
		case TRAING_IMAGE_FOAM_FIX:
			_messageIcon.spriteName = "CubeFoam_Fix_3";
			break;
		case TRAING_IMAGE_CANDY_POT:
			_messageIcon.spriteName = "CubeCandyPot_1_3";
			break;
		case TRAING_IMAGE_WASHER:
			_messageIcon.spriteName = "CubeWasher";
			break;
		case TRAING_IMAGE_DIAMOND:
			_messageIcon.spriteName = "CubeDiamondTotalGather";
			break;
		case TRAING_IMAGE_FOAM_NORMAL:
			_messageIcon.spriteName = "CubeFoam_normal_1";
			break;			
		case TRAING_IMAGE_CHAIN:
			_messageIcon.spriteName = "Chain1-3";
			break;	
		case TRAING_IMAGE_FOAM_1:
			_messageIcon.spriteName = "CubeFoam_1_1";
			break;	
		case TRAING_IMAGE_WINDMILL:
			_messageIcon.spriteName = "CubeWindmill-full";
			break;	
		case TRAING_IMAGE_UFO:
			_messageIcon.spriteName = "CubeUFOGather";
			break;	
		case TRAING_IMAGE_MUD:
			_messageIcon.spriteName = "CubeMud1";
			break;	
		}
		
		// Resizes the sprite to its native pixel size, so icons of different sizes keep their own
		// proportions in the banner.
		_messageIcon.MakePixelPerfect();
		
		UILabel _messageLabel = _trainingWindow.transform.Find("message").GetComponent(typeof(UILabel)) as UILabel;
		_messageLabel.text = text;
		
		_trainingWindow.transform.localPosition = new Vector3(targetX, targetY, MESSAGE_WINDOW_Z_ORDER_TRAINING);
	}
	
	/// <summary>
	/// Older banner variant used for the first stage tutorials. Offset and ad rules match the Ex
	/// variants; only the prefab differs.
	/// </summary>
	public void ShowTrainingBanner(string text, bool timed, int targetX, int targetY) {
	
		if (_trainingWindow != null) {
			return;
		}
		
		_trainingBannerShow = true;
		Hide();

		// Adds the same 20 unit lift as the Ex variants. Stage 3 passes -60 as its Y, so its banner
		// ends at -40, or 2 when the ad offset applies.
		targetY += 20;
	
		_timedFlag = timed;
		
		trainingTargetPos = targetY;
        if (!timed && AdBannerManager.WillDisplayAD()) {
            trainingTargetPos += 42;
            targetY += 42;
        }	
		
		_trainingWindow = (GameObject) Instantiate(trainingWindowPrefab);
		
		_trainingWindow.transform.parent = transform;
		_trainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_trainingWindow.transform.localPosition =
			new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING);
		
		UILabel _messageLabel = _trainingWindow.transform.Find("message").GetComponent(typeof(UILabel)) as UILabel;
		_messageLabel.text = text;
		
		_trainingWindow.transform.localPosition = new Vector3(targetX, targetY, MESSAGE_WINDOW_Z_ORDER_TRAINING);
	}
	
	/// <summary>
	/// Closes whichever training banner is up. It needs both the window and the show flag, then
	/// uncovers the board, closes the outer dialog and asks GameEngine whether another tutorial
	/// step is queued.
	/// </summary>
	public void CloseTrainingBanner() {
		if (_trainingWindow == null) {
			return;
		}
		
		// A window with the flag already cleared is left untouched.
		if (!_trainingBannerShow) {
			return;
		}
		
		_trainingBannerShow = false;
		
		if (_trainingWindow != null) {
			Destroy(_trainingWindow);
			_trainingWindow = null;
			// Uncovers the board only when a window was really destroyed, undoing
			// CoverCubesExceptPos from the tutorial start.
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		
		CloseDialog();
		// Runs after the banner is gone, so a pending step that shows a new banner passes the
		// _trainingWindow guard.
		GameEngine.GetInstance().CheckTrainingPending();
	}
	
	public void CheckNextTrainingStepForStage4() {
	}
	
	public void CheckNextTrainingStepForStage3() {
	}
	
	
	/// <summary>
	/// Second tutorial step. ShowStageTargetBanner sets magicStepIndex to 1 for some stages; on the
	/// next call here a matching stage gets a timed follow-up banner with the board uncovered, and
	/// the index moves to 2 so it shows only once. If the first banner is still open, the Show call
	/// returns early but the index still advances.
	/// </summary>
	public void CheckNextTrainingStep() {		
		// Stage 1 with index 1: the guided first move is done, so a timed congratulation banner
		// replaces the covered board.
		if (UserManager.GetInstance().Stage == 1 && magicStepIndex == 1) {
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
			magicStepIndex = 2;
		}
		else if (UserManager.GetInstance().Stage == 2 && magicStepIndex == 1) {
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
			magicStepIndex = 2;
		}
		else if (UserManager.GetInstance().Stage == 3 && magicStepIndex == 1) {
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
			magicStepIndex = 2;
		}
		else if (UserManager.GetInstance().Stage == 6 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 14 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 21 && magicStepIndex == 1) {
			magicStepIndex = 2;
			// Stages 21 and 27 use the image variant, so the follow-up hint shows the flower or
			// egg icon next to the text.
			ShowImageTrainingBannerEx("干得好，继续收集需要的元素来完成这个关卡！", true, 0, 0, TRAING_IMAGE_FLOWER);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 27 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowImageTrainingBannerEx("干得好，继续收集需要的元素来完成这个关卡！", true, 0, 0, TRAING_IMAGE_EGG);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 34 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 82 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("干得好，收集需要的元素来完成这个关卡！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();			
		}
		else if (UserManager.GetInstance().Stage == 121 && magicStepIndex == 1) {
			magicStepIndex = 2;
			// Stages 121, 144, 161 and 181 follow their bomb tutorial with a warning about what
			// the bomb becomes at zero.
			ShowTrainingBannerEx("注意：倒计时为0这个炸弹会炸成雪怪！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 144 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("注意：倒计时为0这个炸弹会炸成藤蔓！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 160 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowImageTrainingBannerEx("干得好，继续匹配直到数字为0来解救泥潭里的小伙伴。", true, 0, 0, TRAING_IMAGE_TRAPPED_IN_MUD);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 161 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("注意：倒计时为0这个炸弹会炸成云层！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();			
		}
		else if (UserManager.GetInstance().Stage == 181 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowTrainingBannerEx("注意：倒计时为0这个炸弹会炸成冰！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 190 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowImageTrainingBannerEx("干得好，继续匹配直到数字为0来解救被困住的小伙伴。", true, 0, 0, TRAING_IMAGE_TRAPPED);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 211 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowImageTrainingBannerEx("干得好，清除所有的沙层！", true, 0, 0, TRAING_IMAGE_SAND);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 251 && magicStepIndex == 1) {
			magicStepIndex = 2;
			ShowImageTrainingBannerEx("干得好，匹配这些个元素来收集蜂蜜！", true, 0, 0, TRAING_IMAGE_HONEY);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
	}
	
	/// <summary>
	/// True while the stage target banner exists, including its slide-in and slide-out.
	/// </summary>
	public bool IsShowStargetTargetBanner() {
		return _stageTargetBanner!=null;
	}
	
	/// <summary>
	/// Skips the exit animation and runs the final close step now: destroys the banner, resets
	/// _bannerClosing, then runs the review check, boost hint and view move. _showBanner is not
	/// reset, so Update may later call CloseStageTargetBanner, which returns because the banner is
	/// gone.
	/// </summary>
	public void CloseStageTargetBannerIm() {
		OnCloseBannerComplete2();
	}
	  	
	/// <summary>
	/// Starts the banner's two-step exit, whether called by the Update timer or by a tap.
	/// </summary>
	public void CloseStageTargetBanner() {
		if (_stageTargetBanner == null) {
			return;
		}
		
		// Ignored while the banner is still sliding in; the flag is cleared in
		// OnBannerInComplete2.
		if (_showingStageTargetBanner) {
			return;
		}
		
		// Ignored while an exit is already running, so repeated taps do not start overlapping
		// tweens.
		if (_bannerClosing) {
			return;
		}
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		_bannerClosing = true;
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnCloseBannerComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnCloseBannerComplete1() {	
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnCloseBannerComplete2", "onCompleteTarget", gameObject));		
	}		
	
	/// <summary>
	/// Final close step. After the banner is destroyed it may open the review prompt, then asks the
	/// bottom banner to check boost hints and GameEngine to start its view move.
	/// </summary>
	private void OnCloseBannerComplete2() {
		// Cleared first so a banner shown later can be closed again.
		_bannerClosing = false;
		if (_stageTargetBanner != null) {
			Destroy(_stageTargetBanner);
			_stageTargetBanner = null;
		}
		
		CloseDialog();
		
		// The review prompt appears on stages that are a multiple of 4 and above 9, excluding 16,
		// and only until a review reward has been granted. For example, stages 12, 20 and 24
		// qualify, while 8 and 16 do not.
		if (UserManager.GetInstance().Stage % 4 == 0 && UserManager.GetInstance().Stage > 9 && UserManager.GetInstance().Stage!= 16 && !UserRewardManager.GetInstance().ReviewRewarded ) {
			ShowReviewWindow();
		}
		
		GameBottomBannerView.GetInstance().CheckBoostHint();
		GameEngine.GetInstance().StartupViewWindowMove();
	}
	
	/// <summary>
	/// Reads the stage's flag; a key that was never written reads as 0, so an untouched stage
	/// counts as not trained.
	/// </summary>
	public bool IsStageTrained(int stage) {
		return PlayerPrefs.GetInt(STAGE_TRAINED_RECORD_PREFIX + stage.ToString(), 0) == 1;
	}
	
	/// <summary>
	/// Writes 1 and saves at once, so the flag survives the app being closed right after the
	/// tutorial starts.
	/// </summary>
	public void SetStageTrained(int stage) {
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + stage.ToString(), 1);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Sets the flags for eleven listed stages back to 0, so their tutorials run again. Flags of
	/// stages not listed, such as 121 or 160, keep their value.
	/// </summary>
	public void ResetStageTrainFlag() {
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "1", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "2", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "3", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "6", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "13", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "14", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "21", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "27", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "34", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "43", 0);
		PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + "202", 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Chooses what starts a stage: a tutorial banner for stages with a training branch, otherwise
	/// the stage target banner. A training branch returns without the target banner, so its
	/// auto-close, review check and view move do not run on that path.
	/// </summary>
	public void ShowStageTargetBanner() {
		// Stage 1, first visit only: an untimed banner at y -56, which becomes -36, or 6 with an
		// ad, and a board covered except for four cells.
		if (UserManager.GetInstance().Stage == 1 && !IsStageTrained(1)) {
			ShowTrainingBanner("拖动元素匹配三消！", false, 0, -56);
			// Flat list read as pairs, here four cells, that stay uncovered while the rest of the
			// board is covered for the guided move.
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				2, 3, 
				3, 3,
				3, 4,
				3, 5
			});
			// Two cells, the first two uncovered ones, given to GameHint to point out the swap to
			// make.
			GameHint.GetInstance().Show(new int[] {
				2, 3,
				3, 3
			});
			// Arms CheckNextTrainingStep so the next call shows the follow-up banner for this
			// stage.
			magicStepIndex = 1;
			// Marked right away, so leaving and entering the stage again skips this tutorial.
			SetStageTrained(1);
		}
		else if (UserManager.GetInstance().Stage == 2 && !IsStageTrained(2)) {
			ShowTrainingBanner("一次匹配同行或同列的4个元素可以增加同行或者列的元素产出！", false, 0, -60);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				2, 2, 
				2, 3,
				2, 4,
				2, 5,
				3, 3
			});
			GameHint.GetInstance().Show(new int[] {
				3, 3,
				2, 3
			});
			SetStageTrained(2);
		}
		else if (UserManager.GetInstance().Stage == 3 && !IsStageTrained(3)) {
			ShowTrainingBanner("一次匹配同行或同列的5个元素可以消除所有的同色元素！", 
				false, 0, -60);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				3, 1, 
				3, 2,
				3, 3,
				3, 4,
				3, 5,
				4, 3
			});
			GameHint.GetInstance().Show(new int[] {
				4, 3,
				3, 3
			});
			SetStageTrained(3);
		}
		else if (UserManager.GetInstance().Stage == 7 ) {
			ShowImageTrainingBannerEx("匹配元素清除背面的泥层！", true, 0, 0, TRAING_IMAGE_MUD);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 13 && !IsStageTrained(13)) {
			magicStepIndex = 1;
			ShowTrainingBannerEx("匹配元素打败邪恶巫婆！", true, 0, 0);
			GameEngine.GetInstance().UnCoverAllCubes();
			
			SetStageTrained(13);
		}
		else if (UserManager.GetInstance().Stage == 30 && !IsStageTrained(30)) {
			ShowImageTrainingBannerEx("把铃铛带到最下面一行就可以收集起来啦！", true, 0, 0, TRAING_IMAGE_KEY);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 35 && !IsStageTrained(35)) {
			ShowImageTrainingBannerEx("匹配可以清除面具！", true, 0, 0, TRAING_IMAGE_MUSK);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 66 && !IsStageTrained(66)) {
			ShowImageTrainingBannerEx("匹配收集花朵！", true, 0, 0, TRAING_IMAGE_FLOWER);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 74 && !IsStageTrained(74)) {
			ShowImageTrainingBannerEx("被面膜覆盖的元素会随机更换颜色！", true, 0, 0, TRAING_IMAGE_COLOR_MUSK);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 76 && !IsStageTrained(76)) {
			ShowImageTrainingBannerEx("固定柱子两侧不允许交换！", true, 0, 0, TRAING_IMAGE_FIX_BORDER);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 79 && !IsStageTrained(79)) {
			ShowImageTrainingBannerEx("匹配蛋使它破壳并产生一只鸟！", true, 0, 0, TRAING_IMAGE_EGG);
			GameEngine.GetInstance().UnCoverAllCubes();
		}	
		else if (UserManager.GetInstance().Stage == 85 && !IsStageTrained(85)) {
			ShowImageTrainingBannerEx("匹配元素使它旁边的豆荚生长并产生豌豆，豌豆可以收集起来。", true, 0, 0, TRAING_IMAGE_BEANS);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 93 && !IsStageTrained(93)) {
			ShowImageTrainingBannerEx("冰柱可以通过匹配来清除！", true, 0, 0, TRAING_IMAGE_BORDER);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 104 && !IsStageTrained(104)) {
			ShowImageTrainingBannerEx("尽快消灭这些雪怪，否则它会繁殖更多！", true, 0, 0, TRAING_IMAGE_BUG);
			GameEngine.GetInstance().UnCoverAllCubes();
		}
		else if (UserManager.GetInstance().Stage == 121 && !IsStageTrained(121)) {
			ShowTrainingBanner("紫色的炸弹可以和紫色的元素匹配！", false, -50, -160);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				1, 3,
				2, 3,
				3, 3,
				2, 2
			});
			GameHint.GetInstance().Show(new int[] {
				2, 2,
				2, 3
			});
			SetStageTrained(121);
		}
		else if (UserManager.GetInstance().Stage == 144 && !IsStageTrained(144)) {
			// The banner starts 40 units left of center.
			ShowTrainingBanner("绿色的炸弹可以和绿色的元素匹配！", false, -40, 260);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				6, 3,
				7, 3,
				8, 3,
				7, 2
			});
			GameHint.GetInstance().Show(new int[] {
				7, 2,
				7, 3
			});
			SetStageTrained(144);
		}
		else if (UserManager.GetInstance().Stage == 160 && !IsStageTrained(160)) {
			// Same shape as the bomb tutorials: four uncovered cells in a T and a hint on the
			// middle column pair, moved to rows 4 to 6.
			ShowTrainingBanner("小伙伴被泥层困住了，匹配来使这个泥层的数字减少为0！", false, -40, 105);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				4, 3,
				5, 3,
				6, 3,
				5, 2
			});
			GameHint.GetInstance().Show(new int[] {
				5, 2,
				5, 3
			});
			SetStageTrained(160);
		}
		else if (UserManager.GetInstance().Stage == 161 && !IsStageTrained(161)) {
			ShowTrainingBanner("橙色的炸弹可以和橙色的元素匹配！", false, -40, 100);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				4, 3,
				5, 3,
				6, 3,
				5, 2
			});
			GameHint.GetInstance().Show(new int[] {
				5, 2,
				5, 3
			});
			SetStageTrained(161);
		}
		else if (UserManager.GetInstance().Stage == 181 && !IsStageTrained(181)) {
			ShowTrainingBanner("蓝色的炸弹可以和蓝色的元素匹配！", false, -40, 100);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				4, 3,
				5, 3,
				6, 3,
				5, 2
			});
			GameHint.GetInstance().Show(new int[] {
				5, 2,
				5, 3
			});
			SetStageTrained(181);
		}
		else if (UserManager.GetInstance().Stage == 190 && !IsStageTrained(190)) {
			ShowTrainingBanner("小伙伴被泥层困住了，匹配来使这个泥层的数字减少为0！", false, -40, 25);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				3, 3,
				4, 3,
				5, 3,
				4, 2
			});
			GameHint.GetInstance().Show(new int[] {
				4, 2,
				4, 3
			});
			SetStageTrained(190);
		}
		else if (UserManager.GetInstance().Stage == 211 && !IsStageTrained(211)) {
			// Sand tutorial near the lower area: y -220 becomes -200, or -158 with the ad offset.
			ShowTrainingBanner("匹配可以清除背面的沙层！", false, -40, -220);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				0, 3,
				1, 3,
				2, 3,
				1, 2
			});
			GameHint.GetInstance().Show(new int[] {
				1, 2,
				1, 3
			});
			SetStageTrained(211);
		}
		else if (UserManager.GetInstance().Stage == 251 && !IsStageTrained(251)) {
			ShowTrainingBanner("旁边匹配可以使蜂蜜罐产生蜂蜜！", false, -40, 260);
			magicStepIndex = 1;
			GameEngine.GetInstance().CoverCubesExceptPos(new int[] {
				6, 3,
				7, 3,
				8, 3,
				7, 2
			});
			GameHint.GetInstance().Show(new int[] {
				7, 2,
				7, 3
			});
			SetStageTrained(251);
		}
		else {
			// Guard against a second target banner when this method is called again while one is
			// up.
			if (_stageTargetBanner != null) {
				return;
			}
			
			Hide();
		
			_stageTargetBanner = (GameObject) Instantiate(stageTargetBannerPrefab);
			
			_stageTargetBanner.transform.parent = transform;
			_stageTargetBanner.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_stageTargetBanner.transform.localPosition =
				new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_1);
			
			// The prefab's root must carry a StageTargetGatherObj; boss stages show the boss view
			// and all other modes show the gather view.
			StageTargetGatherObj targetGatherObj = _stageTargetBanner.GetComponent(typeof(StageTargetGatherObj)) as StageTargetGatherObj;		
			if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_BOSS) {
				targetGatherObj.ShowBoss();
			}
			else {
				targetGatherObj.ShowGather();
			}
			
			UILabel _messageLabel = _stageTargetBanner.transform.Find("Label").GetComponent(typeof(UILabel)) as UILabel;
			// Only gather and boss modes set the label text; any other mode keeps the prefab's
			// text.
			switch (StageManager.GetInstance().StageMode) {
				case StageManager.STAGE_MODE_GATHER:
					_messageLabel.text = "Gather required charm items";
                    // A move limit is added on a second line, so 25 moves reads "You have 25
                    // moves"; stages with 0 moves show only the first line.
                    if (StageManager.GetInstance().StageMoves > 0) {
                        _messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves +" moves";
                    }
					break;	
				case StageManager.STAGE_MODE_BOSS:
					_messageLabel.text = "Beat the gummy boss!";
					break;
			}
				
			MusicManager.GetInstance().PlaySE(46, 100, 4);
			iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, -boundValue, MESSAGE_WINDOW_Z_ORDER_1), "time", tweenTime, "islocal", true, "onComplete", "OnBannerInComplete1", "onCompleteTarget", gameObject));
			// Set after the tween starts and cleared by OnBannerInComplete2, which blocks early
			// closing during the slide-in.
			_showingStageTargetBanner = true;			
		}

	}
	
	/// <summary>
	/// Settles the banner at y 0 and moves its z from -56 to MESSAGE_WINDOW_Z_ORDER, -60.
	/// </summary>
	private void OnBannerInComplete1() {
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnBannerInComplete2", "onCompleteTarget", gameObject));		
	}

	/// <summary>
	/// Starts the 120 frame display timer and allows closing from now on.
	/// </summary>
	private void OnBannerInComplete2() {
		_showBanner = true;
		_bannerIndex = 0;
		_showingStageTargetBanner = false;
	}
	
	/// <summary>
	/// Frame counters for the two auto-closing banners. Each turns its flag off before closing, so
	/// the close runs once even though Update keeps running.
	/// </summary>
	private void Update() {
		if (_showBanner) {
			_bannerIndex ++;
			// Greater-than test: the banner closes on the 121st frame after it settles.
			if (_bannerIndex > BANNER_FRAME_MAX) {
				_showBanner = false;
				CloseStageTargetBanner();
			}
		}
		if (_splashTimeBanner) {
			_splashTimeBannerIndex ++;
			// The splash time banner closes on the 61st frame after it settles.
			if (_splashTimeBannerIndex > 60) {
				_splashTimeBanner = false;
				CloseSplashTimeBanner();
			}
		}
	}
	
	
	#region Cross promotion
	
	/// <summary>
	/// Number of the cross promotion being shown, set by ShowCrossPromotionWindow and readable by
	/// the window's own scripts.
	/// </summary>
	public int CrossPromotionIndex { 
		get {
			return _crossPromotionIndex;
		}
		
		set {
			_crossPromotionIndex = value;
		}
	}
	
	/// <summary>
	/// Destroys the cross promotion window at once with no slide-out, then closes the outer dialog.
	/// </summary>
	public void CloseCrossPromotionWindow() {
		if (_crossPromotionWindow != null) {
			Destroy(_crossPromotionWindow);
			_crossPromotionWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the cross promotion window for one entry; the index is stored before the prefab is
	/// built so it is set before the window appears.
	/// </summary>
	public void ShowCrossPromotionWindow(int cIndex) {
		if (_crossPromotionWindow != null) {
			return;
		}
		
		Hide();
		
		CrossPromotionIndex = cIndex;
		
		_crossPromotionWindow = (GameObject) Instantiate(crossPromitionWindowPrefab);
		
		_crossPromotionWindow.transform.parent = transform;
		_crossPromotionWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_crossPromotionWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_CROSSPROMOTION_WINDOW);
		
		UISprite _crossPromotionBanner = _crossPromotionWindow.transform.Find("snapshot").GetComponent(typeof(UISprite)) as UISprite;
		// Sprite name is built from the index, so entry 3 uses "CP_3", which must exist in the
		// atlas.
		_crossPromotionBanner.spriteName = "CP_" + _crossPromotionIndex;
			
		iTween.MoveTo(_crossPromotionWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_CROSSPROMOTION_WINDOW), "time", tweenTime, "islocal", true, "onComplete", "OnCrossPromotionWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnCrossPromotionWindowInComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_crossPromotionWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_CROSSPROMOTION_WINDOW), "time", tweenTime, "islocal", true, "onComplete", "OnCrossPromotionWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnCrossPromotionWindowInComplete2() {
		return;	
	}
	#endregion

	#region Setting setting window
		
	/// <summary>
	/// Closes the settings window at once; only the opening is animated.
	/// </summary>
	public void CloseSettingWindow() {
		if (_settingWindow != null) {
			Destroy(_settingWindow);
			_settingWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the settings window with the two-step slide-in, at z -80, the same depth as cross
	/// promotion.
	/// </summary>
	public void ShowSettingWindow() {
		if (_settingWindow != null) {
			return;
		}
		
		Hide();
		
		_settingWindow = (GameObject) Instantiate(settingWindowPrefab);
		
		_settingWindow.transform.parent = transform;
		_settingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_settingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_SETTING_WINDOW);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_settingWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_SETTING_WINDOW), "time", tweenTime, "islocal", true, "onComplete", "OnSettingWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnSettingWindowInComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_settingWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_SETTING_WINDOW), "time", tweenTime, "islocal", true, "onComplete", "OnSettingWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnSettingWindowInComplete2() {
		return;	
	}	
	#endregion
	
	#region MIIK window
	
	/// <summary>
	/// Destroys this window at once and closes the outer dialog.
	/// </summary>
	public void CloseMiikWindow() {
		if (_miikWindow != null) {
			Destroy(_miikWindow);
			_miikWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens this window with the standard slide-in at MESSAGE_WINDOW_Z_ORDER.
	/// </summary>
	public void ShowMiikWindow() {
		if (_miikWindow != null) {
			return;
		}
		
		Hide();
		
		_miikWindow = (GameObject) Instantiate(miikWindowPrefab);
		
		_miikWindow.transform.parent = transform;
		_miikWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_miikWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_miikWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnMiikWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnMiikWindowInComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_miikWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnMiikWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnMiikWindowInComplete2() {
		return;	
	}	
	
	#endregion
	
	#region Daily spin window
	
	/// <summary>
	/// Closes the daily spin window at once with no exit tween.
	/// </summary>
	public void CloseDailySpinWindow() {
		if (_dailySpinWindow != null) {
			Destroy(_dailySpinWindow);
			_dailySpinWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the daily spin window with the standard slide-in and sound.
	/// </summary>
	public void ShowDailySpinWindow() {
		if (_dailySpinWindow != null) {
			return;
		}
		
		Hide();
		
		_dailySpinWindow = (GameObject) Instantiate(dailySpinWindowPrefab);
		
		_dailySpinWindow.transform.parent = transform;
		_dailySpinWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_dailySpinWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_dailySpinWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnDailySpinWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnDailySpinWindowInComplete1() {
		iTween.MoveTo(_dailySpinWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnDailySpinWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnDailySpinWindowInComplete2() {
		return;	
	}	
	
	#endregion
	
	#region Limit offer
	
	/// <summary>
	/// Closes the limited offer window at once and then the outer dialog.
	/// </summary>
	public void CloseLimitOfferWindow() {
		if (_LimitOfferWindow != null) {
			Destroy(_LimitOfferWindow);
			_LimitOfferWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Shows the limited offer only while LimitTimeProductManager reports it enabled.
	/// </summary>
	public void ShowLimitOfferWindow() {
		if (!LimitTimeProductManager.GetInstance().IsOfferEnable()) {
			return;
		}
		
		if (_LimitOfferWindow != null) {
			return;
		}
		
		Hide();
		
		// Recorded as notified before the window is built, so the manager treats the offer as
		// shown from this call on.
		LimitTimeProductManager.GetInstance().OfferNotifyed = true;
		
		_LimitOfferWindow = (GameObject) Instantiate(limitOfferWindowPrefab);
		
		_LimitOfferWindow.transform.parent = transform;
		_LimitOfferWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_LimitOfferWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_LimitOfferWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnLimitOfferWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnLimitOfferWindowInComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_LimitOfferWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnLimitOfferWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnLimitOfferWindowInComplete2() {
		return;	
	}	
	#endregion
	
	#region Friend request monitor
	
    /// <summary>
    /// Request kinds stored in friendAppRequestType by ShowFriendAppRequest.
    /// </summary>
    public const int FRIEND_APP_REQUEST_TYPE_NONE = 0;
    public const int FRIEND_APP_REQUEST_TYPE_LIFE = 1; 
    public const int FRIEND_APP_REQUEST_TYPE_LIFE_CONFIRM = 2; 

    private int friendAppRequestType;
    
	/// <summary>
	/// Data of the friend request on screen; appRequestMessage keeps its last value when a call
	/// passes a null message.
	/// </summary>
	private string friendId;
	private string appRequestMessage;
	
	public void ConfirmFriendAppRequest() {			   

	}
	
	/// <summary>
	/// Destroys the profile material only when it is not the shared default, since that one is used
	/// by other profile images too.
	/// </summary>
	public void CloseFriendAppRequest() {
		if (_friendAppRequestWindow != null) {
			UITexture fIcon = _friendAppRequestWindow.transform.Find("FriendProfile-Texture").GetComponent(typeof(UITexture)) as UITexture;
			if (fIcon.material != FacebookPlayer.GetInstance()._playerMDefault) {
				Destroy(fIcon.material);
			}
			Destroy(_friendAppRequestWindow);
			_friendAppRequestWindow = null;
		}

		CloseDialog();		
	}
	
	/// <summary>
	/// Fills the request window with the friend's name, message and profile image, then slides it
	/// in. A null name is looked up by Facebook id in the leaderboard panel.
	/// </summary>
	public void ShowFriendAppRequest(string fid, string friendName, string message, int requestType) {
		if (_friendAppRequestWindow != null) {
			return;
		}
		
		Hide();
		
		// A null message keeps the previous request's text, so the label can show the last message
		// again.
		if (message != null) {
			appRequestMessage = message;
		}
		
		friendId = fid;
		Debug.Log("ShowFriendAppRequest  request type=" + requestType);

		if (friendName == null) {
			friendName = FacebookLeaderboardPannel.GetInstance().GetFriendNameByFacebookId(fid);
		}
		
		_friendAppRequestWindow = (GameObject) Instantiate(friendAppRequestWindowPrefab);
		
		_friendAppRequestWindow.transform.parent = transform;
		_friendAppRequestWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_friendAppRequestWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);

		UILabel _friendNameLabel = _friendAppRequestWindow.transform.Find("FriendName-Label").GetComponent(typeof(UILabel)) as UILabel;
		UILabel _messageLabel = _friendAppRequestWindow.transform.Find("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
		UITexture fIcon = _friendAppRequestWindow.transform.Find("FriendProfile-Texture").GetComponent(typeof(UITexture)) as UITexture;
		
		_friendNameLabel.text = friendName;
		_messageLabel.text = appRequestMessage;
		
		// Profile picture from the image cache; a missing texture falls back to the shared default
		// material below.
		Texture2D tex = UserProfileImageManager.GetInstance().GetProfile(fid);
		
		// A cached profile texture gets a fresh unlit material, destroyed with the window;
		// otherwise the default player material is shared.
		if (tex) {
			
			// init the icon
			fIcon.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
			fIcon.material.mainTexture = tex;
			
		} else {
			fIcon.material = FacebookPlayer.GetInstance()._playerMDefault;
		}

		// Records purchase type code 4 for this window, the same code the purchase and stage
		// failed windows use.
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;
		
		// Stored for the window's buttons to read later; this method does not check the value.
		friendAppRequestType = requestType;

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_friendAppRequestWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnFriendAppRequestInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnFriendAppRequestInComplete1() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_friendAppRequestWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER), "time", tweenTime, "islocal", true, "onComplete", "OnFriendAppRequestInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnFriendAppRequestInComplete2() {
		return;	
	}	
	
	#endregion
	
	#region Stage failed view
	
	/// <summary>
	/// Closes the stage failed window at once and then the outer dialog.
	/// </summary>
	public void StageFailedClose() {
		if (_stageFailedWindow != null) {
			Destroy(_stageFailedWindow);
			_stageFailedWindow = null;
		}
		
		CloseDialog();		
	}
	
	/// <summary>
	/// Shows the failure window. It is skipped if a failure or out-of-moves window is already up,
	/// or if moves remain and the player did not quit. StageFailed(true) shows it even with moves
	/// left.
	/// </summary>
	public void StageFailed(bool userExit = false) {
		if (_stageFailedWindow != null) {
			return;
		}
		
		// Failure and out-of-moves windows exclude each other; ShowOutMovesWindow has the matching
		// check.
		if (_outMovesWindow != null) {
			return;
		}
		
        // Without userExit, a failure call while StageMoves is above 0 is ignored, for example
        // with 3 moves left.
        if (!userExit && StageManager.GetInstance().StageMoves > 0) {
            return;
        }
        
		Hide();
		
		_stageFailedWindow = (GameObject) Instantiate(stageFailedWindowPrefab);
		_stageFailedWindow.transform.parent = transform;
		_stageFailedWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_stageFailedWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_7);
		
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_stageFailedWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_7), "time", tweenTime, "islocal", true, "onComplete", "OnStageFailedInComplete", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Settles the failure window at y 0; its callback runs the failure bookkeeping.
	/// </summary>
	private void OnStageFailedInComplete() {
		iTween.MoveTo(_stageFailedWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_7), "time", tweenTime, "islocal", true, "onComplete", "OnStageFailedOutComplete", "onCompleteTarget", gameObject));
	}	
	
	/// <summary>
	/// Runs once the window has settled: records the failure with LifeManager, then on the first
	/// failure shows a one-time timed banner and marks it so it is not shown again.
	/// </summary>
	private void OnStageFailedOutComplete() {
		LifeManager.GetInstance().NotifyStageFailed();
        if (LifeManager.GetInstance().IsFirstFailling() && !LifeManager.GetInstance().IsFirstFailedTrained()) {
            ShowTrainingBannerEx("你失败了，不过别担心，第一个小时内是不会消耗生命的，放心玩吧！", true, 0, 0);
            LifeManager.GetInstance().SetFirstFailedTrained();
        }
	}
	
	#endregion
	
	#region Purchase map		
	
	
	/// <summary>
	/// Booster slot for purchase flows, readable by other scripts; it starts at 1.
	/// </summary>
	public int PurchaseBoosterIndex {
		get {
			return purchaseBoosterIndex;
		}
	}
	
	/// <summary>
	/// Closes the life purchase window at once. PurchaseDiamonds and PurchaseCoins also call it to
	/// clear that window.
	/// </summary>
	public void PurchaseLifeClose() {
		if (_lifePurchaseWindow != null) {
			Destroy(_lifePurchaseWindow);
			_lifePurchaseWindow = null;
		}
		
		CloseDialog();				
	}
	
	/// <summary>
	/// Opens the life purchase window with the standard slide-in and records purchase type code 4.
	/// </summary>
	public void PurchaseLife() {
		if (_lifePurchaseWindow != null) {
			return;
		}
		
		Hide();
		
		_lifePurchaseWindow = (GameObject) Instantiate(lifePurchaseWindowPrefab);
		_lifePurchaseWindow.transform.parent = transform;
		_lifePurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_lifePurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE);
		
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_lifePurchaseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE), "time", tweenTime, "islocal", true, "onComplete", "OnPurchaseLifeInComplete", "onCompleteTarget", gameObject));
	}
	
	private void OnPurchaseLifeInComplete() {
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_lifePurchaseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE), "time", tweenTime, "islocal", true, "onComplete", "OnPurchaseLifeOutComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnPurchaseLifeOutComplete2() {
		return;	
	}	
	
	public void PurchaseDiamondsClose() {
		if (_diamondPurchaseWindow != null) {
			Destroy(_diamondPurchaseWindow);
			_diamondPurchaseWindow = null;
		}
		
		CloseDialog();				
	}
	
	/// <summary>
	/// Opens the diamond store. Any life purchase window is closed first, so the store replaces it
	/// instead of stacking on it.
	/// </summary>
	public void PurchaseDiamonds() {
		if (_diamondPurchaseWindow != null) {
			return;
		}
		
		Hide();
		// Also runs CloseDialog, so any outer dialog starts its exit while the store slides in.
		this.PurchaseLifeClose();
		
		_diamondPurchaseWindow = (GameObject) Instantiate(purchaseDiamondsWindowPrefab);
		_diamondPurchaseWindow.transform.parent = transform;
		_diamondPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_diamondPurchaseWindow.transform.localPosition = 
			new Vector3(0.0f,
				1136.0f,
				MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS);
		
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_diamondPurchaseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS), "time", tweenTime, "islocal", true, "onComplete", "OnPurchaseDiamondsInComplete", "onCompleteTarget", gameObject));
	}
	
	private void OnPurchaseDiamondsInComplete() {
		iTween.MoveTo(_diamondPurchaseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS), "time", tweenTime, "islocal", true, "onComplete", "OnPurchaseDiamondsOutComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnPurchaseDiamondsOutComplete2() {
		return;	
	}	
	
	public void PurchaseCoinsClose() {
		if (_coinsPurchaseWindow != null) {
			Destroy(_coinsPurchaseWindow);
			_coinsPurchaseWindow = null;
		}
		
		CloseDialog();				
	}
	
	/// <summary>
	/// Opens the coin store in the same way as the diamond store, replacing any life purchase
	/// window.
	/// </summary>
	public void PurchaseCoins() {
		if (_coinsPurchaseWindow != null) {
			return;
		}
		
		Hide();
		this.PurchaseLifeClose();
		
		_coinsPurchaseWindow = (GameObject) Instantiate(purchaseCoinsWindowPrefab);
		_coinsPurchaseWindow.transform.parent = transform;
		_coinsPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// Uses the diamond store's z, -70, not MESSAGE_WINDOW_Z_ORDER_PURCHASE_COINS.
		_coinsPurchaseWindow.transform.localPosition = 
			new Vector3(0.0f,
				1136.0f,
				MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS);
		
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_coinsPurchaseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS), "time", tweenTime, "islocal", true, "onComplete", "OnPurchaseCoinsInComplete", "onCompleteTarget", gameObject));
	}
	
	private void OnPurchaseCoinsInComplete() {
		iTween.MoveTo(_coinsPurchaseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS), "time", tweenTime, "islocal", true, "onComplete", "OnPurchaseCoinsOutComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnPurchaseCoinsOutComplete2() {
		return;	
	}	
	
	#endregion
	
	#region Email window
	
	/// <summary>
	/// Closes the email window at once and then the outer dialog.
	/// </summary>
	public void CloseEmailWindow() {
		if (_emailWindow != null) {
			Destroy(_emailWindow);
			_emailWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the email window with the standard slide-in at z -56.
	/// </summary>
	public void ShowEmailWindow() {
		if (_emailWindow != null) {
			return;
		}
		
		Hide();
		
		_emailWindow = (GameObject) Instantiate(emailWindowPrefab);
		
		_emailWindow.transform.parent = transform;
		_emailWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_emailWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_EMAIL);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_emailWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_EMAIL), "time", tweenTime, "islocal", true, "onComplete", "OnEmailWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnEmailWindowInComplete1() {
		iTween.MoveTo(_emailWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_EMAIL), "time", tweenTime, "islocal", true, "onComplete", "OnEmailWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnEmailWindowInComplete2() {
		return;	
	}	
	
		
	#endregion
	
	#region First purchase view
	
	/// <summary>
	/// Closes the first purchase window at once and then the outer dialog.
	/// </summary>
	public void CloseFirstPurchaseWindow() {
		if (_firstPurchaseWindow != null) {
			Destroy(_firstPurchaseWindow);
			_firstPurchaseWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the first purchase offer with the standard slide-in at z -56.
	/// </summary>
	public void ShowFirstPurchaseWindow() {
		if (_firstPurchaseWindow != null) {
			return;
		}
		
		Hide();
		
		_firstPurchaseWindow = (GameObject) Instantiate(firstPurchaseWindowPrefab);
		
		_firstPurchaseWindow.transform.parent = transform;
		_firstPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_firstPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_firstPurchaseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnFirstPurchaseWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnFirstPurchaseWindowInComplete1() {
		iTween.MoveTo(_firstPurchaseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnFirstPurchaseWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnFirstPurchaseWindowInComplete2() {
		return;	
	}
	
	#endregion
	
		#region Buy booster view
	
	/// <summary>
	/// Closes the booster buying window at once and then the outer dialog.
	/// </summary>
	public void CloseBuyBoosterWindow() {
		if (_buyBoosterWindow != null) {
			Destroy(_buyBoosterWindow);
			_buyBoosterWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the booster buying window for one booster slot.
	/// </summary>
	public void ShowBuyBoosterWindow(int bIndex) {
		if (_buyBoosterWindow != null) {
			return;
		}
		
		Hide();
		
		_buyBoosterWindow = (GameObject) Instantiate(buyBoosterWindowPrefab);
		
		_buyBoosterWindow.transform.parent = transform;
		_buyBoosterWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_buyBoosterWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER);

		// The slot is passed to the window's own component before the slide-in, so the content is
		// set by the time it appears.
		JMBuyBoosterWindow buyBoosterComponent = _buyBoosterWindow.GetComponent(typeof(JMBuyBoosterWindow)) as JMBuyBoosterWindow;
		buyBoosterComponent.SetBoosterIndex(bIndex);

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_buyBoosterWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER), "time", tweenTime, "islocal", true, "onComplete", "OnBuyBoosterWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnBuyBoosterWindowInComplete1() {
		iTween.MoveTo(_buyBoosterWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER), "time", tweenTime, "islocal", true, "onComplete", "OnBuyBoosterWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnBuyBoosterWindowInComplete2() {
		return;	
	}
		
	#endregion
	
	#region Christmas booster view
	
	/// <summary>
	/// Closes the seasonal purchase window at once and then the outer dialog.
	/// </summary>
	public void CloseChristmasPurchaseWindow() {
		if (_christmasPurchaseWindow != null) {
			Destroy(_christmasPurchaseWindow);
			_christmasPurchaseWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the seasonal purchase window with the standard slide-in at z -56.
	/// </summary>
	public void ShowChristmasPurchaseWindow() {
		if (_christmasPurchaseWindow != null) {
			return;
		}
		
		Hide();
		
		_christmasPurchaseWindow = (GameObject) Instantiate(christmasPurchaseWindowPrefab);
		
		_christmasPurchaseWindow.transform.parent = transform;
		_christmasPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_christmasPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_christmasPurchaseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnChristmasPurchaseWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnChristmasPurchaseWindowInComplete1() {
		iTween.MoveTo(_christmasPurchaseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE), "time", tweenTime, "islocal", true, "onComplete", "OnChristmasPurchaseWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnChristmasPurchaseWindowInComplete2() {
		return;	
	}
	#endregion	
	
	#region Facebook message window
	
	/// <summary>
	/// Closes the Facebook message window at once and then the outer dialog.
	/// </summary>
	public void CloseFacebookMessageWindow() {
		if (_fMessageWindow != null) {
			Destroy(_fMessageWindow);
			_fMessageWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the Facebook message window with the standard slide-in at z -56.
	/// </summary>
	public void ShowFacebookMessageWindow() {
		if (_fMessageWindow != null) {
			return;
		}
		
		Hide();
		
		_fMessageWindow = (GameObject) Instantiate(fMessageWindowPrefab);
		
		_fMessageWindow.transform.parent = transform;
		_fMessageWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_fMessageWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_fMessageWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE), "time", tweenTime, "islocal", true, "onComplete", "OnFacebookMessageWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnFacebookMessageWindowInComplete1() {
		iTween.MoveTo(_fMessageWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE), "time", tweenTime, "islocal", true, "onComplete", "OnFacebookMessageWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnFacebookMessageWindowInComplete2() {
		return;	
	}	
	
	#endregion

	/// <summary>
	/// Destroys only the plain message or warning window; the named windows have their own Close
	/// methods.
	/// </summary>
	public void Hide() {
		if (_window != null) {
			Destroy(_window);
			_window = null;
		}
	}
	
	/// <summary>
	/// Type code of the last window that set one, used to tell what a shared button press means.
	/// </summary>
	public int Type {
		get {
			return _type;
		}
	}
	
	/// <summary>
	/// True while the outer dialog exists, including during its exit tweens.
	/// </summary>
	public bool DialogOn {
		get {
			return _dialog != null;
		}
	}
	
	/// <summary>
	/// True while the plain message or warning window exists.
	/// </summary>
	public bool IsMessageWindowOn() {
		if (_window != null) {
			return true;
		}
		
		return false;
	}
	
	#region Unlock new booster
		
	/// <summary>
	/// Closes the booster unlock window at once and then the outer dialog.
	/// </summary>
	public void CloseBoostUnlockWindow() {
		if (_boostUnlockMessageWindow != null) {
			Destroy(_boostUnlockMessageWindow);
			_boostUnlockMessageWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Shows a booster unlock notice with the caller's text and an icon chosen by slot.
	/// </summary>
	public void ShowBoostUnlockWindow(int bIndex, string message) { 
		if (_boostUnlockMessageWindow != null) {
			return;
		}
		
		Hide();
		_boostUnlockMessageWindow = (GameObject) Instantiate(boostUnlockMessagePrefab);
		
		_boostUnlockMessageWindow.transform.parent = transform;
		_boostUnlockMessageWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_boostUnlockMessageWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK);
		
		UILabel _messageLabel = _boostUnlockMessageWindow.transform.Find("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
		_messageLabel.text = message;
		
		UISprite _boostIcon = _boostUnlockMessageWindow.transform.Find("propIcon").GetComponent(typeof(UISprite)) as UISprite;
		// Slot 3 gives "PropItem3", the same naming as the boost purchase and bonus flash icons.
		_boostIcon.spriteName = "PropItem" + bIndex;
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_boostUnlockMessageWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK), "time", tweenTime, "islocal", true, "onComplete", "OnBoostUnlockWindowInComplete1", "onCompleteTarget", gameObject));
	}	
	
	private void OnBoostUnlockWindowInComplete1() {
		iTween.MoveTo(_boostUnlockMessageWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK), "time", tweenTime, "islocal", true, "onComplete", "OnBoostUnlockWindowInComplete2", "onCompleteTarget", gameObject));	
	}		
	
	private void OnBoostUnlockWindowInComplete2() {
		return;
	}	
	
	#endregion
	
	#region Boost training window
	/// <summary>
	/// True while the booster tutorial window exists.
	/// </summary>
	public bool IsBoostTrainingWindowShow() {
		return _boostTrainingWindow!=null;
	}
	
	/// <summary>
	/// Closes the booster tutorial window at once and then the outer dialog.
	/// </summary>
	public void CloseBoostTrainingWindow() {
		if (_boostTrainingWindow != null) {
			Destroy(_boostTrainingWindow);
			_boostTrainingWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Places a booster tutorial callout near (fx, fy) with no slide-in, moving its text group so
	/// it sits at a fixed x.
	/// </summary>
	public void ShowBoostTrainingWindow(string message, int fx, int fy) {
		if (_boostTrainingWindow != null) {
			return;
		}
		
		Hide();

        // Corrects y for the UI root's height and the ad strip; with fy 300 and a height of 20
        // this gives 322 with an ad and 280 without.
        if (AdBannerManager.WillDisplayAD()) {
                fy = fy + 42 - MyUIRoot.GetInstance().GetMagicHeight();
        } else {
            fy -= MyUIRoot.GetInstance().GetMagicHeight();
        }
		
		_boostTrainingWindow = (GameObject) Instantiate(boostTrainingPrefab);

		_boostTrainingWindow.transform.parent = transform;
		_boostTrainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_boostTrainingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING);
		
		GameObject _cObject = _boostTrainingWindow.transform.Find("cObjs").gameObject;
		UILabel _messageLabel = _cObject.transform.Find("message").GetComponent(typeof(UILabel)) as UILabel;
		_messageLabel.text = message;
		
		// Set directly after the text is filled, so the window jumps from y 1136 to its target
		// within one call.
		_boostTrainingWindow.transform.localPosition = new Vector3(fx, fy, MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING);
		
		// "cObjs" is a direct child of the window, so its parent x is fx. Setting its x to -fx -
		// 80 puts the text at x -80 in this object's space: with fx 120 the child sits at -200.
		_cObject.transform.localPosition = new Vector3(-_cObject.transform.parent.localPosition.x - 80.0f, _cObject.transform.localPosition.y,  _cObject.transform.localPosition.z);
	}	
	#endregion
	
	#region Boss stage Selector window

	/// <summary>
	/// Closes the boss stage selector at once and then the outer dialog.
	/// </summary>
	public void CloseBossSelectorWindow() {		
		if (_bossStageSelectorWindow != null) {
			Destroy(_bossStageSelectorWindow);
			_bossStageSelectorWindow = null;
		}
		
		CloseDialog();
	}		
	
	/// <summary>
	/// Opens the boss stage selector with the standard slide-in at z -55.
	/// </summary>
	public void ShowBossSelectorWindow() {
		if (_bossStageSelectorWindow != null) {
			return;
		}
		
		Hide();
		
		_bossStageSelectorWindow = (GameObject) Instantiate(bossStageSelectorWindowPrefab);

		_bossStageSelectorWindow.transform.parent = transform;
		_bossStageSelectorWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_bossStageSelectorWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR);

		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_bossStageSelectorWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR), "time", tweenTime, "islocal", true, "onComplete", "OnBossSelectorWindowInComplete1", "onCompleteTarget", gameObject));
	}	
	
	private void OnBossSelectorWindowInComplete1() {
		iTween.MoveTo(_bossStageSelectorWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR), "time", tweenTime, "islocal", true, "onComplete", "OnBossSelectorWindowInComplete2", "onCompleteTarget", gameObject));	
	}	
	
	private void OnBossSelectorWindowInComplete2() {
		return;	
	}
	#endregion
	
	#region Touch to use window
	/// <summary>
	/// Closes the touch-to-use hint at once and then the outer dialog.
	/// </summary>
	public void CloseTouchToUseWindow() {		
		if (_touchToUseWindow != null) {
			Destroy(_touchToUseWindow);
			_touchToUseWindow = null;
		}
		
		CloseDialog();
	}		
	
	/// <summary>
	/// Opens the touch-to-use hint with the standard slide-in at z -54.
	/// </summary>
	public void ShowTouchToUseWindow() {
		if (_touchToUseWindow != null) {
			return;
		}
		
		Hide();
		
		_touchToUseWindow = (GameObject) Instantiate(touchToUseWindowPrefab);

		_touchToUseWindow.transform.parent = transform;
		_touchToUseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_touchToUseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE);
			
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_touchToUseWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE), "time", tweenTime, "islocal", true, "onComplete", "OnTouchToUseWindowInComplete1", "onCompleteTarget", gameObject));
	}	
	
	private void OnTouchToUseWindowInComplete1() {
		iTween.MoveTo(_touchToUseWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE), "time", tweenTime, "islocal", true, "onComplete", "OnTouchToUseWindowInComplete2", "onCompleteTarget", gameObject));	
	}	
	
	private void OnTouchToUseWindowInComplete2() {
		return;	
	}
	#endregion	
	
	#region out of moves view
	/// <summary>
	/// Closes the out-of-moves window at once, which allows StageFailed to open its window again.
	/// </summary>
	public void CloseOutMovesWindow() {
		if (_outMovesWindow != null) {
			Destroy(_outMovesWindow);
			_outMovesWindow = null;
		}
		
		CloseDialog();		
	}
	
	/// <summary>
	/// True while the out-of-moves window exists; StageFailed uses the same field to skip its
	/// window.
	/// </summary>
	public bool IsShowOutMovesWindow() {
		return _outMovesWindow != null;
	}
	
	/// <summary>
	/// Opens the out-of-moves window unless it or the stage failed window is already up.
	/// </summary>
	public void ShowOutMovesWindow() {
		if (_outMovesWindow != null) {
			return;
		}
		
		// The stage failed window takes priority; once it is up, this call does nothing.
		if (_stageFailedWindow != null) {
			return;
		}
		
		Hide();
		
		_outMovesWindow = (GameObject) Instantiate(OutMovesWindowPrefab);
		_outMovesWindow.transform.parent = transform;
		_outMovesWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_outMovesWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_OUT_MOVES);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_outMovesWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_OUT_MOVES), "time", tweenTime, "islocal", true, "onComplete", "OnOutMovesWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnOutMovesWindowInComplete1() {
		iTween.MoveTo(_outMovesWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_OUT_MOVES), "time", tweenTime, "islocal", true, "onComplete", "OnOutMovesWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnOutMovesWindowInComplete2() {
		return;	
	}
	#endregion
	
		#region daily bonus view
	
	/// <summary>
	/// Closes the daily bonus window at once and then the outer dialog.
	/// </summary>
	public void CloseDailyBonusWindow() {
		if (_dailyBonusWindow != null) {
			Destroy(_dailyBonusWindow);
			_dailyBonusWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the daily bonus list. When the next unchecked item is past 9, the list is scrolled so
	/// the later items are in view.
	/// </summary>
	public void ShowDailyBonusWindow() {
		if (_dailyBonusWindow != null) {
			return;
		}
		
		Hide();
		
		_dailyBonusWindow = (GameObject) Instantiate(dailyBonusWindowPrefab);
		
		_dailyBonusWindow.transform.parent = transform;
		_dailyBonusWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_dailyBonusWindow.transform.localPosition = 
			new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_DAILY_BONUS);
		
		// Number of the next unclaimed reward; DailyBonusManager decides which one that is.
		int nextItemId = DailyBonusManager.GetInstance().GetNextUnCheckedItem();
		// From item 10 on, the panel moves up 275 units, 5 rows of 55, and its clip centre moves
		// down 275, so the visible area stays put while the content scrolls by five rows.
		if (nextItemId > 9) {
			UIPanel _bonusPanel = _dailyBonusWindow.transform.Find("bonusPanel").GetComponent(typeof(UIPanel)) as UIPanel;
			_bonusPanel.transform.localPosition = new Vector3(_bonusPanel.transform.localPosition.x,
				_bonusPanel.transform.localPosition.y + 5 * 55, _bonusPanel.transform.localPosition.z);
			
			_bonusPanel.clipRange = new Vector4(_bonusPanel.clipRange.x, _bonusPanel.clipRange.y - 5 * 55,
				_bonusPanel.clipRange.z, _bonusPanel.clipRange.w);
		}
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_dailyBonusWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_DAILY_BONUS), "time", tweenTime, "islocal", true, "onComplete", "OnDailyBonusWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnDailyBonusWindowInComplete1() {
		iTween.MoveTo(_dailyBonusWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_DAILY_BONUS), "time", tweenTime, "islocal", true, "onComplete", "OnDailyBonusWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnDailyBonusWindowInComplete2() {
		return;	
	}	
	
	#endregion
	
	
	#region Bonus Flash View 
	
	/// <summary>
	/// Closes the bonus flash window at once and then the outer dialog.
	/// </summary>
	public void CloseBonusFlashWindow() {
		if (_bonusFlashWindow != null) {
			Destroy(_bonusFlashWindow);
			_bonusFlashWindow = null;
		}
		
		CloseDialog();
	}
	
	/// <summary>
	/// Shows a reward pop-up: the icon sprite and scale follow bonusType and the label shows the
	/// amount. A type outside 1 to 7 keeps the prefab's icon.
	/// </summary>
	public void ShowBonusFlashWindow(int bonusType,
		int bonusAmount, bool spinBonus = false) {
		if (_bonusFlashWindow != null) {
			return;
		}
		
		Hide();
		
		_bonusFlashWindow = (GameObject) Instantiate(bonusFlashWindowPrefab);
		
		_bonusFlashWindow.transform.parent = transform;
		_bonusFlashWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_bonusFlashWindow.transform.localPosition = 
			new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH);
		
		UISprite _bonusIcon = _bonusFlashWindow.transform.Find("bonusIcon").GetComponent(typeof(UISprite)) as UISprite;
		UILabel _bonusLabel = _bonusFlashWindow.transform.Find("bonusAmount").GetComponent(typeof(UILabel)) as UILabel;
		
		// Scale is set by hand for each type because the icon sprites differ in size; booster
		// icons use 150 by 150.
		switch (bonusType) {
		case BONUS_TYPE_COINS:
			_bonusIcon.spriteName = "PopWindowCoins";
			_bonusIcon.transform.localScale = new Vector3(130.0f, 108.0f, 1.0f);
			break;
		case BONUS_TYPE_DIAMOND:
			_bonusIcon.spriteName = "PopWindowCash";
			_bonusIcon.transform.localScale = new Vector3(133.0f, 113.0f, 1.0f);
			break;
		case BONUS_TYPE_PROP1:
			_bonusIcon.spriteName = "PropItem1";
			_bonusIcon.transform.localScale = new Vector3(150.0f, 150.0f, 1.0f);
			break;
		case BONUS_TYPE_PROP2:
			_bonusIcon.spriteName = "PropItem2";
			_bonusIcon.transform.localScale = new Vector3(150.0f, 150.0f, 1.0f);
			break;
		case BONUS_TYPE_PROP3:
			_bonusIcon.spriteName = "PropItem3";
			_bonusIcon.transform.localScale = new Vector3(150.0f, 150.0f, 1.0f);
			break;
		case BONUS_TYPE_PROP4:
			_bonusIcon.spriteName = "PropItem4";
			_bonusIcon.transform.localScale = new Vector3(150.0f, 150.0f, 1.0f);
			break;
		case BONUS_TYPE_LIFE:
			_bonusIcon.spriteName = "PopWindowLifeHeart";
			_bonusIcon.transform.localScale = new Vector3(144.0f, 154.0f, 1.0f);
			break;
		}
		// Formatted with a space, so 50 shows "+ 50".
		_bonusLabel.text = "+ " + bonusAmount.ToString();
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_bonusFlashWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH), "time", tweenTime, "islocal", true, "onComplete", "OnBonusFlashWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnBonusFlashWindowInComplete1() {
		iTween.MoveTo(_bonusFlashWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH), "time", tweenTime, "islocal", true, "onComplete", "OnBonusFlashWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnBonusFlashWindowInComplete2() {
		return;	
	}	
	
	#endregion
	
	#region First purchase flash view
	
	/// <summary>
	/// Closes the first purchase splash at once and then the outer dialog.
	/// </summary>
	public void CloseFirstPurchaseSplashWindow() {
		if (_firstPurchaseFlashWindow != null) {
			Destroy(_firstPurchaseFlashWindow);
			_firstPurchaseFlashWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Opens the first purchase splash with the standard slide-in at z -73.
	/// </summary>
	public void ShowFirstPurchaseSplashWindow() {
		if (_firstPurchaseFlashWindow != null) {
			return;
		}
		
		Hide();
		
		_firstPurchaseFlashWindow = (GameObject) Instantiate(firstPurchaseFlashWindowPrefab);
		
		_firstPurchaseFlashWindow.transform.parent = transform;
		_firstPurchaseFlashWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_firstPurchaseFlashWindow.transform.localPosition = 
			new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SPLASH);
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_firstPurchaseFlashWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SPLASH), "time", tweenTime, "islocal", true, "onComplete", "OnFirstPurchaseSplashWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnFirstPurchaseSplashWindowInComplete1() {
		iTween.MoveTo(_firstPurchaseFlashWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SPLASH), "time", tweenTime, "islocal", true, "onComplete", "OnFirstPurchaseSplashWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnFirstPurchaseSplashWindowInComplete2() {
		return;	
	}	
	
	#endregion
	
    #region Christmas purchase flash view
	
	/// <summary>
	/// Closes the seasonal purchase splash at once and then the outer dialog.
	/// </summary>
	public void CloseChristmasPurchaseSplashWindow() {
		if (_christmasPurchaseFlashWindow != null) {
			Destroy(_christmasPurchaseFlashWindow);
			_christmasPurchaseFlashWindow = null;
		}
		
		CloseDialog();
	}	
	
	/// <summary>
	/// Shows the seasonal purchase splash with the granted amount and the standard slide-in.
	/// </summary>
	public void ShowChristmasPurchaseSplashWindow(int amt) {
		if (_christmasPurchaseFlashWindow != null) {
			return;
		}
		
		Hide();
		
		_christmasPurchaseFlashWindow = (GameObject) Instantiate(christmasPurchaseFlashWindowPrefab);
		
		_christmasPurchaseFlashWindow.transform.parent = transform;
		_christmasPurchaseFlashWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_christmasPurchaseFlashWindow.transform.localPosition = 
			new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SPLASH);
		
		UILabel _amountLabel = _christmasPurchaseFlashWindow.transform.Find("AmtLabel").GetComponent(typeof(UILabel)) as UILabel;
		// No space after the plus sign here, so 5 shows "+5", unlike the bonus flash label.
		_amountLabel.text = "+" + amt.ToString ();
		
		MusicManager.GetInstance().PlaySE(46, 100, 4);
		iTween.MoveTo(_christmasPurchaseFlashWindow, iTween.Hash("position", new Vector3(0, -boundValue, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SPLASH), "time", tweenTime, "islocal", true, "onComplete", "OnChristmasPurchaseSplashWindowInComplete1", "onCompleteTarget", gameObject));
	}
	
	private void OnChristmasPurchaseSplashWindowInComplete1() {
		iTween.MoveTo(_christmasPurchaseFlashWindow, iTween.Hash("position", new Vector3(0, 0, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SPLASH), "time", tweenTime, "islocal", true, "onComplete", "OnChristmasPurchaseSplashWindowInComplete2", "onCompleteTarget", gameObject));
	}	
	
	private void OnChristmasPurchaseSplashWindowInComplete2() {
		return;	
	}	
	
	#endregion    	
}
