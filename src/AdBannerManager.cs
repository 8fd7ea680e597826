/*
 * Chooses an ad network from a cached choice and a server reply, then shows banners and rotates
 * interstitials through Java calls on the current Android activity. Start caches the singleton,
 * loads saved settings and starts GetServerConfig. That coroutine fetches the ad type, the
 * interstitial time gap and the start level in turn, saves each to PlayerPrefs, then calls
 * InitAdsBanner and InterstitialADInit. Native load results come back through the Notify methods,
 * which set the loaded flags or schedule retries. Static checks read PlayerPrefs directly, so they
 * see values saved by the coroutine or by DisableAd.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdBannerManager : MonoBehaviour
{
	private const string MY_AD_LOG="MyAdLog";

    private const string SERVER_ADS_CONFIG_URL = "https://www.adconfig.example/AdsConfig/FairyQuestCN-huawei.php?version=1.2.2";

	public const int ADS_TYPE_NONE=0;
	public const int ADS_TYPE_BAIDU=1;
	public const int ADS_TYPE_YOUMI=2;
	public const int ADS_TYPE_QQ=3;
	
	/// <summary>
	/// Defaults to ADS_TYPE_QQ; CheckServerAdsType replaces it with the saved value before the
	/// server answers.
	/// </summary>
	private int _adsType = ADS_TYPE_QQ;
	private  const string ADS_TYPE_RECORD_NAME="AdsTypeRecordName";
	
	private static AdBannerManager _instance;

    private const string RECORD_NAME = "AdDisabled";
	/// <summary>
	/// A value of 1 means the user switched ads off; WillDisplayAD and IsAdDisabled read the saved
	/// copy, not this field.
	/// </summary>
	private int adDisabled;
    public const int DEFAULT_DISABLE_AD_FLAG = 0;

	AndroidJavaObject activity;

	/// <summary>
	/// Starts far in the past, so the first IsTimeControlAllowed call always passes the gap check.
	/// </summary>
	private DateTime lastInterstitialTime = new DateTime(2000, 1, 1);	

	private const string INTERSTITIAL_TIME_GAP_RECORD="InterstitialTimeGapRecord";
	private const string INTERSTITIAL_LEVEL_START_RECORD="InterstitialLevelStartRecord";
	
	/// <summary>
	/// Seconds; IsTimeControlAllowed compares it with TotalSeconds.
	/// </summary>
	private const int INTERSTITIAL_TIME_GAP = 10;
	private const int INTERSTITIAL_LEVEL_START = 3;

	/// <summary>
	/// Measured in units of a layout scaled to 640 wide; see WillDisplayAD.
	/// </summary>
	public const int DEFINE_BANNER_HEIGHT = 85;

	private int _interstitialTimeGap = INTERSTITIAL_TIME_GAP;
	
	private int _interstitialLevelStart = INTERSTITIAL_LEVEL_START;
	
	private const int INTERSTITIAL_TYPE_BAIDU = 1;
	private const int INTERSTITIAL_TYPE_YOUMI = 2;
	private const int INTERSTITIAL_TYPE_QQ = 3;
	private const int INTERSTITIAL_TYPE_MAX = 4;

	/// <summary>
	/// Where ShowInterstitialAD's rotation starts; it becomes ADS_TYPE_BAIDU after a QQ
	/// interstitial is shown.
	/// </summary>
	private int interstitialNextType = ADS_TYPE_YOUMI;
	private bool bannerInitFlag = false;

	private bool baiduInterstitialLoaded = false;
	private bool qqInterstitialLoaded = false;
	
	public void CheckServerAdsType()
	{
		// Loads the last saved type so the IsServer checks have an answer while the request is
		// pending.
		_adsType = PlayerPrefs.GetInt(ADS_TYPE_RECORD_NAME, ADS_TYPE_QQ);

		StartCoroutine("GetServerConfig");
	}

	IEnumerator GetServerConfig()
	{
		WWW www = new WWW(SERVER_ADS_CONFIG_URL);
		yield return www;
		
		// A failed request falls back to QQ, and that fallback is still saved below.
		if (www.error != null)
		{
			Debug.Log("AdsServerConfig  error ================="+ www.error + "=======");
			_adsType = ADS_TYPE_QQ;
		}
		else
		{
			Debug.Log("AdsServerConfig =================" + www.text + "=======");
			
			// Every reply other than "0" ends up as ADS_TYPE_QQ, including "1", "2" and unknown
			// text; "0" gives ADS_TYPE_NONE, which turns off banners and interstitials.
			string typeNum = www.text.Trim();
			if (typeNum.Equals(""+ADS_TYPE_QQ))
			{
				_adsType = ADS_TYPE_QQ;
			}
			else if (typeNum.Equals(""+ADS_TYPE_YOUMI))
			{
				_adsType = ADS_TYPE_QQ;
			}
			else if (typeNum.Equals(""+ADS_TYPE_BAIDU))
			{
				_adsType = ADS_TYPE_QQ;
			}
			else if (typeNum.Equals(""+ADS_TYPE_NONE))
			{
				_adsType = ADS_TYPE_NONE;				
			}
			else
			{
				_adsType = ADS_TYPE_QQ;
			}
		}
		Debug.Log("_adsType =================" + _adsType + "=======");
		PlayerPrefs.SetInt(ADS_TYPE_RECORD_NAME, _adsType);
		PlayerPrefs.Save();	
		
		string interstitialTimeConfigURL = "https://www.adconfig.example/AdsConfig/timeControl/InterstitialTimeConfig.php?game=FairyQuest-huawei&platform=Google";
		WWW wwwDataInterstitialTime = new WWW(interstitialTimeConfigURL);
		yield return wwwDataInterstitialTime;
		// On an error the stored gap stays unchanged.
		if (wwwDataInterstitialTime.error != null)
		{
		}
		else
		{
			string str = wwwDataInterstitialTime.text.Trim();
			Debug.Log(MY_AD_LOG+"  !!!!!!!! www get interstitial time="+str);
			int intValue = _interstitialTimeGap;
			bool parsed = int.TryParse(str, out intValue);
			
			// Text that cannot be parsed, or a negative value, is ignored and the earlier gap is
			// kept.
			if (parsed && intValue >= 0)
			{
				_interstitialTimeGap = intValue;
				PlayerPrefs.SetInt(INTERSTITIAL_TIME_GAP_RECORD, _interstitialTimeGap);
				PlayerPrefs.Save();	
			}
		}
		
		string interstitialLevelConfigURL = "https://adconfig.example/AdsConfig/timeControl/InterstitialLevelConfig.php?game=FairyQuest-huawei&platform=Google";
		WWW wwwDataInterstitialLevel = new WWW(interstitialLevelConfigURL);
		yield return wwwDataInterstitialLevel;
		if (wwwDataInterstitialLevel.error != null)
		{
		}
		else
		{
			string str = wwwDataInterstitialLevel.text.Trim();
			Debug.Log(MY_AD_LOG+"  !!!!!!!! www get interstitial level="+str);
			int intValue = _interstitialLevelStart;
			bool parsed = int.TryParse(str, out intValue);
			
			// Same rule as the time gap: only whole numbers of 0 or more are stored.
			if (parsed && intValue >= 0)
			{
				_interstitialLevelStart = intValue;
				PlayerPrefs.SetInt(INTERSTITIAL_LEVEL_START_RECORD, _interstitialLevelStart);
				PlayerPrefs.Save();	
			}
		}	
		// Runs only after all three requests have finished, so the type and the level threshold
		// are final.
		InitAdsBanner();
		InterstitialADInit();
	}

	public bool IsServerYoumiAds()
	{
		return _adsType == ADS_TYPE_YOUMI;
	}
	
	public bool IsServerBaiduAds()
	{
		return _adsType == ADS_TYPE_BAIDU;
	}

	public bool IsServerQQAds()
	{
		return _adsType == ADS_TYPE_QQ;
	}
	
	public static bool IsServerAds()
	{
		// Stays false until Start has run, so the static checks treat a missing manager as having
		// no ads.
		if (_instance == null)
		{
			return false;
		}
		return (_instance.IsServerBaiduAds() || _instance.IsServerYoumiAds() || _instance.IsServerQQAds());
	}
	
	void Start () 
	{
		_instance = this;

		adDisabled = PlayerPrefs.GetInt(RECORD_NAME, DEFAULT_DISABLE_AD_FLAG);
		
		_interstitialTimeGap = PlayerPrefs.GetInt(INTERSTITIAL_TIME_GAP_RECORD, INTERSTITIAL_TIME_GAP);
		_interstitialLevelStart = PlayerPrefs.GetInt(INTERSTITIAL_LEVEL_START_RECORD, INTERSTITIAL_LEVEL_START);
		
		// The coroutine runs until its first yield on the web request, so the activity assigned
		// below is set before InitAdsBanner uses it.
		CheckServerAdsType();

		Debug.Log("BaiduADS  AdBannerManager  Start enter  adDisabled=" + adDisabled);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		Debug.Log("BaiduADS  AdBannerManager  Start  next 1 ");
		
		Debug.Log("Start enter *****  leave");
	}

	public void InitAdsBanner()
	{
		// Prevents the native banner from being shown twice; the flag is set only if one of the
		// branches below actually runs.
		if (bannerInitFlag)
		{
			return;
		}
		
		if (WillDisplayAD())
		{
			Debug.Log("BaiduADS  AdBannerManager  call showBanner");
			
			if (IsServerQQAds())
			{
				activity.Call("ShowQQBanner");
				// After the banner appears, the layouts are reset so the game can make room for
				// it.
				MainView.GetInstance().ResetPos();
				MyUIRoot.GetInstance().ResetGameEnginePos();
				bannerInitFlag = true;
			}
			
			else if (IsServerBaiduAds())
			{
				activity.Call("ShowBaiduBanner");
				MainView.GetInstance().ResetPos();
				MyUIRoot.GetInstance().ResetGameEnginePos();
				bannerInitFlag = true;
			}
			else if (IsServerYoumiAds())
			{
				activity.Call("showBanner");
				MainView.GetInstance().ResetPos();
				MyUIRoot.GetInstance().ResetGameEnginePos();
				bannerInitFlag = true;
			}
		}
	}

	public static bool WillDisplayAD()
	{
		int adDisabled = PlayerPrefs.GetInt(RECORD_NAME, DEFAULT_DISABLE_AD_FLAG);
		
		if (adDisabled == 1)
		{
			return false;	
		}
		
		if (!IsServerAds())
		{
			return false;
		}

        // The level threshold is shared with the interstitial rule, so a server change affects
        // both.
        int minLevelToDisplay = PlayerPrefs.GetInt(INTERSTITIAL_LEVEL_START_RECORD, INTERSTITIAL_LEVEL_START);
		if (StageManager.HighestStage < minLevelToDisplay)
        {
            return false;
        }
		
		// Requires the screen, scaled to 640 wide, to leave at least 85 units above and below a
		// 960-tall area. For 1080x2160: 2160*640/1080 = 1280, (1280-960)/2 = 160, so true. For
		// 640x960 the margin is 0, so false.
		if ((Screen.height*640f/Screen.width - 960f)/2 >= DEFINE_BANNER_HEIGHT)
		{
			return true;
		}
				
		return false;
	}

	public static AdBannerManager GetInstance()
	{
		return  (_instance);
	}

	
	public static bool IsAdDisabled()
	{
		// With no ad network selected, ads count as disabled no matter what the saved flag says.
		if (!IsServerAds())
		{
			return true;
		}

		return PlayerPrefs.GetInt(RECORD_NAME, DEFAULT_DISABLE_AD_FLAG) == 1;			
	}

	/// <summary>
	/// Persists the off flag first, then hides the banner of the current network; with
	/// ADS_TYPE_NONE no native call is made.
	/// </summary>
	public void DisableAd()
	{
		adDisabled = 1;
		PlayerPrefs.SetInt(RECORD_NAME, adDisabled);
		PlayerPrefs.Save();	

		if (IsServerQQAds())
		{
			activity.Call("hideQQBanner");
		}
		else if (IsServerBaiduAds())
		{
			activity.Call("hideBaiduBanner");
		}
		else if (IsServerYoumiAds())
		{
			activity.Call("hideBanner");
		}
	}

	/// <summary>
	/// Clears the flag and shows the current network's banner directly.
	/// </summary>
	public void EnableAd()
	{
		adDisabled = 0;
		PlayerPrefs.SetInt(RECORD_NAME, adDisabled);
		PlayerPrefs.Save();	
		
		if (IsServerQQAds())
		{
			activity.Call("ShowQQBanner");
		}
		else if (IsServerBaiduAds())
		{
			activity.Call("ShowBaiduBanner");
		}
		else if (IsServerYoumiAds())
		{
			activity.Call("showBanner");
		}
	}

	
	void InterstitialADInit()
	{
		Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  InterstitialAD  enter");
		// Only the QQ interstitial is preloaded; the other types have no load call here.
		if (IsServerQQAds())
		{
			activity.Call("loadQQInterstitial");
		}
	}
	

	public bool _interstitialShowingFlag = false;

	public bool IsInterstitialShowing()
	{
		return _interstitialShowingFlag;
	}
	

	public bool IsTimeControlAllowed()
	{
		// Requires the highest stage reached to be at least the start level and at least
		// _interstitialTimeGap seconds since the last shown interstitial.
		if (StageManager.HighestStage < _interstitialLevelStart)
		{
			return false;
		}
		
		if ((DateTime.Now.Subtract(lastInterstitialTime)).TotalSeconds < _interstitialTimeGap)
		{
			return false;
		}
		
		return true;
	}

	public void UpdateTimeControl()
	{
		lastInterstitialTime = DateTime.Now;
	}
	
	public void ShowInterstitialAD()
	{
		Debug.Log(MY_AD_LOG+"MMMMMMMMMMM  ShowInterstitialAD  enter  interstitialNextType=" + interstitialNextType);

		//if time control does not allow it, not display
		if (!IsTimeControlAllowed())
		{
			return;
		}
		
		// Gives the banner another chance to appear, for example once the player reaches the start
		// level.
		InitAdsBanner();

		if (!IsAdDisabled())
		{
			Debug.Log(MY_AD_LOG+"MMMMMMMMMMM  baidu cache = "+baiduInterstitialLoaded.ToString());
			
			//for qqads
			Debug.Log(MY_AD_LOG+"MMMMMMMMMMM  qq ads cache = "+qqInterstitialLoaded.ToString());
			
			// Tries up to three types starting at interstitialNextType and wraps after ADS_TYPE_QQ
			// back to ADS_TYPE_BAIDU. From the initial value 2 it checks 2, 3, 1. Only the QQ case
			// can show anything.
			int localType = interstitialNextType;
			int originalNextType = 0;
			for (int i=0; i<3; i++)
			{
				switch (localType)
				{
					case ADS_TYPE_BAIDU:	//baidu
						break;
					case ADS_TYPE_YOUMI:	//youmi
						break;
					case ADS_TYPE_QQ:	//qqads
						if (IsServerQQAds() && qqInterstitialLoaded)
						{
							Debug.Log(MY_AD_LOG+"  ShowInterstitialAD  enter  Displayed QQ ads ==== ");
							// Setting i to 100 ends the loop once an interstitial is shown.
							i = 100;
							interstitialNextType = ADS_TYPE_BAIDU;
							
							activity.Call("showQQInterstitial");
							qqInterstitialLoaded = false;
							
							originalNextType = ADS_TYPE_QQ;
							
							// Resets the gap timer only when an interstitial is actually shown.
							UpdateTimeControl();
						}
						break;
				}
				
				localType ++;
				if (localType >= (ADS_TYPE_QQ+1))
				{
					localType = ADS_TYPE_BAIDU;
				}	
			}
			// A value of 0 means nothing was shown. In both that case and the QQ case, a new QQ
			// load starts if none is cached.
			switch (originalNextType)
			{
				case 0:
					Debug.Log(MY_AD_LOG+"  _+_+_+_+_+_+_+_+  start cache all ADS");
					if (!qqInterstitialLoaded)
					{
						activity.Call("loadQQInterstitial");
					}
					break;
				case ADS_TYPE_BAIDU:
					break;
				case ADS_TYPE_YOUMI:
					break;
				case ADS_TYPE_QQ:
					if (!qqInterstitialLoaded)
					{
						activity.Call("loadQQInterstitial");
					}
					break;
			}			
		}
	}

	public void NotifyBaiduInterstitialLoaded(string s)
	{
		Debug.Log("NotifyBaiduInterstitialLoaded  s=" + s);
		baiduInterstitialLoaded = true;
	}
	
	public void NotifyQQInterstitialLoaded(string s)
	{
		Debug.Log("NotifyQQInterstitialLoaded  s=" + s);
		// Marks a QQ interstitial as ready for ShowInterstitialAD; the string is only logged.
		qqInterstitialLoaded = true;
	}
	
	public void NotifyQQInterstitialFailed(string s)
	{
		Debug.Log("NotifyQQInterstitialFailed  s=" + s);
		
		// Starts a reload after a delay instead of immediately.
		StartCoroutine("RetryLoadAdsInterstitialDo");
	}	

	IEnumerator RetryLoadAdsInterstitialDo()
	{
		yield return new WaitForSeconds(6);
		
		// Checks again after the wait, because the server may have changed the type by then.
		if (IsServerQQAds())
		{
			activity.Call("loadQQInterstitial");
		}
	}

	public void NotifyQQBannerFailed(string s)
	{
		Debug.Log("NotifyQQBannerFailed  s=" + s);
		StartCoroutine("RetryLoadAdsBannerDo");
	}	

	IEnumerator RetryLoadAdsBannerDo()
	{
		yield return new WaitForSeconds(7);

		// Checks the display rules again after 7 seconds; this path does not set bannerInitFlag.
		if (WillDisplayAD())
		{
			Debug.Log("BaiduADS  AdBannerManager  call showBanner");
			if (IsServerQQAds())
			{
				activity.Call("ShowQQBanner");
				MainView.GetInstance().ResetPos();
				MyUIRoot.GetInstance().ResetGameEnginePos();
			}
		}		
	}	
}
