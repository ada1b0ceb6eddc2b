/*
 * Runs the game's ads and sharing from one persistent object: i-mobile banners, interstitials, a
 * wall and native ads, plus maio video ads through an Android Java bridge. Awake makes the first
 * instance the shared singleton and, only if the network is reachable then, registers the ad
 * spots, builds the native-ad callbacks and starts maio. Native slot 0 flows from RequestNativeAd
 * or a spot-failure retry into its callback, which fills the NativeAdManager view. ShowNativeAd
 * falls back to rotating local house ads while no real ad has arrived. PlayVideoAd stores a
 * callback that OnFinishedAdEventHandler later invokes.
 */
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set by the first AdManager to run Init; it stays null until some
	/// AdManager has woken.
	/// </summary>
	private static AdManager instance;
	private bool mMovieAdShowFlg;
	private MOVIE_AD_TYPE mMovieAdShowNo;
	private int mNowMovieCheckNo;

	public string I_MOBILE_PUBLISHER_ID;
	public string I_MOBILE_MEDIA_ID;
	public string I_MOBILE_SPOT_IN_ID_0;
	public string I_MOBILE_SPOT_IN_ID_1;
	public string I_MOBILE_SPOT_BANNER_TOP_ID;
	public string I_MOBILE_SPOT_BANNER_BOTTOM_ID;
	public string I_MOBILE_SPOT_WALL_ID;
	public int I_MOBILE_PERCENTAGE;

	public string I_MOBILE_NATIVE_ID_0;
	public string I_MOBILE_NATIVE_ID_1;
	/// <summary>
	/// Holds one native-ad slot. Because this is a struct, the callbacks write through the fields
	/// (this.mImNativeAdParam...) directly; copying a slot into a local and changing it would leave
	/// the field untouched.
	/// </summary>
	[System.Serializable]
	public struct NATIVE_AD_PARAM
	{
		public NativeAdManager mAdObj;
		public bool mIsAdInit;
		public IMobileNativeAdObject mAdData;
		public System.Action<IMobileNativeAdObject[]> mImAdCallBack;
		public bool mAdReceiver;
	}
	public NATIVE_AD_PARAM mImNativeAdParam;
	public NATIVE_AD_PARAM mImNativeAdParam2;
	public NATIVE_AD_PARAM mImNativeAdParam3;

	
	public Texture2D[] mNativeHouseAd;
	
	public Texture2D[] mNativeHouseAdEn;
	
	private int mNativeHouseAdNo;
	
	/// <summary>
	/// Row is the house-ad index shared with the texture arrays; column 0 is English text and
	/// column 1 is Japanese, chosen by Define.IsEnglishLanguage.
	/// </summary>
	string[,] mNativeHouseAdTitle = new string[,]
	{
		{"World Spin","世界の中心で回る"},
		{"Strike Gate","ストライクゲート"}
	};
	string[,] mNativeHouseAdDesc = new string[,]
	{
		{"Press the switch to clear! An action-puzzle game that anyone can enjoy!!", "スイッチを押すとクリア！ 手軽に簡単に誰でもできるアクションパズルが登場！！"},
		{"The goal Irero to the target using the puck! Many missions are waiting for you!","引っ張る強さと反射がポイント！ パックを弾いてターゲットをゴールへ入れろ！"}
	};
	
	/// <summary>
	/// View ids returned by the SDK's show call; they are only meaningful once the matching banner
	/// init flag is true.
	/// </summary>
	private int miMobileBannerViewIdTop = 0;
	private int miMobileBannerViewIdBottom = 0;
	
	public string I_MOBILE_TEXTPOPUP_ID;
	public string I_MOBILE_FULLSCREEN_ID_0;
	public string I_MOBILE_FULLSCREEN_ID_1;
	
	
	
	public string MAIO_ID;
	
	
	
	private string PREF_NOW_MOVIE_AD_NO = "PREF_NOW_MOVIE_AD_NO";
	
	
	public GameObject mDialogObj;
	public GameObject mDialogBack;
	
	public GameObject mNotMovieDialog;
	
	
	private string MOVIE_AD_FLG = "MOVIE_AD_FLG";
	private string MOVIE_AD_SAVE_TIME = "MOVIE_AD_SAVE_TIME";
	
	private double MOVIE_TIME_SPAN = 60.0;

	private enum MOVIE_AD_TYPE
	{
		UNITY_ADS,
		APPLIPROMOTION,
		MAX
	};


	private bool mTopBannerInitFlg;
	private bool mBottomBannerInitFlg;
	
	public static AdManager Instance
	{
		get
		{
			return instance;
		}
	}
	/// <summary>
	/// Screen size kept for other code; both values read 0 until the setters are called.
	/// </summary>
	private static float mGameScreenWidth = 0.0f;
	private static float mGameScreenHeight = 0.0f;
	public static void SetGameScreenWidth(float _width)
	{
		AdManager.mGameScreenWidth = _width;
	}
	public static float GetGameScreenWidth()
	{
		return AdManager.mGameScreenWidth;
	}
	public static void SetGameScreenHeight(float _height)
	{
		AdManager.mGameScreenHeight = _height;
	}
	public static float GetGameScreenHeight()
	{
		return AdManager.mGameScreenHeight;
	}
	void Awake()
	{
		Init();
	}



	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later duplicate.
	/// Everything below is skipped when offline at startup, which leaves the native callbacks null
	/// and maio uninitialised for the rest of the run.
	/// </summary>
	private void Init()
	{
		if(null == instance)
		{
			instance = this;
			
			DontDestroyOnLoad(gameObject);


			this.mTopBannerInitFlg = false;
			this.mBottomBannerInitFlg = false;

			/*/  I-Mobile SDK  /*/
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				// Interstitial, banner, wall and full-screen spots are registered only for the
				// non-English build; native spots are registered for both.
				if(Define.IsEnglishLanguage() == false)
				{
				
					IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_0);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_IN_ID_0);
					IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_1);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_IN_ID_1);
					IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_TOP_ID);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_BANNER_TOP_ID);
					IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_BOTTOM_ID);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_BANNER_BOTTOM_ID);
					IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_WALL_ID);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_WALL_ID);
					IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_TEXTPOPUP_ID);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_TEXTPOPUP_ID);
					IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_FULLSCREEN_ID_0);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_FULLSCREEN_ID_0);
					IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_FULLSCREEN_ID_1);
					IMobileSdkAdsUnityPlugin.start(I_MOBILE_FULLSCREEN_ID_1);
					
				}
				IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID,I_MOBILE_MEDIA_ID,I_MOBILE_NATIVE_ID_0);
				IMobileSdkAdsUnityPlugin.start(I_MOBILE_NATIVE_ID_0);
				// Stores adArray[0] even when it is null. The view is filled and mIsAdInit set
				// only for a real ad, so ShowNativeAd keeps showing house ads until then.
				mImNativeAdParam.mImAdCallBack = (IMobileNativeAdObject[] adArray)=>
				{
					mImNativeAdParam.mAdData = adArray[0];
					if(adArray[0] != null)
					{
						if(this.mImNativeAdParam.mAdObj.mAdTitle != null)
						{
							// Titles up to 11 characters pass unchanged; longer ones keep the
							// first 8 characters plus " ・・・". A 15-character title becomes
							// Remove(8, 7), leaving 8 characters and the suffix.
							this.mImNativeAdParam.mAdObj.mAdTitle.text = (this.mImNativeAdParam.mAdData.AdTitle.Length <= 11)
								? this.mImNativeAdParam.mAdData.AdTitle
								: this.mImNativeAdParam.mAdData.AdTitle.Remove(8, this.mImNativeAdParam.mAdData.AdTitle.Length - 8)+ " ・・・";
						}
						if(this.mImNativeAdParam.mAdObj.mAdDescription != null)
						{
							this.mImNativeAdParam.mAdObj.mAdDescription.text = this.mImNativeAdParam.mAdData.AdDescription;
						}
						
						
						if(this.mImNativeAdParam.mAdObj.mAdTex != null)
						{
							this.mImNativeAdParam.mAdObj.mAdTex.texture = this.mImNativeAdParam.mAdData.AdImage;
						}
						
						this.mImNativeAdParam.mAdObj.SetAdClickEvent(this.mImNativeAdParam.mAdData.getClickListener());
						this.mImNativeAdParam.mIsAdInit = true;
					}
				};

				IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID,I_MOBILE_MEDIA_ID,I_MOBILE_NATIVE_ID_1);
				IMobileSdkAdsUnityPlugin.start(I_MOBILE_NATIVE_ID_1);
				// One ad from native spot 1 fills both slot 2's and slot 3's views. Slot 3 gets
				// mIsAdInit but never its own mAdData.
				mImNativeAdParam2.mImAdCallBack = (IMobileNativeAdObject[] adArray)=>
				{
					mImNativeAdParam2.mAdData = adArray[0];
					if(adArray[0] != null)
					{
						if(this.mImNativeAdParam2.mAdObj.mAdTitle != null)
						{
							this.mImNativeAdParam2.mAdObj.mAdTitle.text = this.mImNativeAdParam2.mAdData.AdTitle;
						}
						if(this.mImNativeAdParam2.mAdObj.mAdDescription != null)
						{
							this.mImNativeAdParam2.mAdObj.mAdDescription.text = this.mImNativeAdParam2.mAdData.AdDescription;
						}
						if(this.mImNativeAdParam2.mAdObj.mAdTex != null)
						{
							this.mImNativeAdParam2.mAdObj.mAdTex.texture = this.mImNativeAdParam2.mAdData.AdImage;
						}
						this.mImNativeAdParam2.mAdObj.SetAdClickEvent(this.mImNativeAdParam2.mAdData.getClickListener());
						this.mImNativeAdParam2.mIsAdInit = true;
						if(this.mImNativeAdParam3.mAdObj.mAdTitle != null)
						{
							this.mImNativeAdParam3.mAdObj.mAdTitle.text = this.mImNativeAdParam2.mAdData.AdTitle;
						}
						if(this.mImNativeAdParam3.mAdObj.mAdDescription != null)
						{
							this.mImNativeAdParam3.mAdObj.mAdDescription.text = this.mImNativeAdParam2.mAdData.AdDescription;
						}
						if(this.mImNativeAdParam3.mAdObj.mAdTex != null)
						{
							this.mImNativeAdParam3.mAdObj.mAdTex.texture = this.mImNativeAdParam2.mAdData.AdImage;
						}
						this.mImNativeAdParam3.mAdObj.SetAdClickEvent(this.mImNativeAdParam2.mAdData.getClickListener());
						this.mImNativeAdParam3.mIsAdInit = true;
					}
				};

				// Registers this object by name as the observer, so the SDK's spot events reach
				// the imobileSdkAds* methods below.
				IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);

				InitMaio(MAIO_ID, this.gameObject.name);
				SetMaioAdTestMode(false);
			}
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Only stores the value; nothing shown here reads it.
	/// </summary>
	public void iMobileSetPercentage (int _percentage /* パーセント指定！ */)
	{
		I_MOBILE_PERCENTAGE = _percentage;
	}
	/// <summary>
	/// Maps 0 and any unknown number to full-screen spot 0, and 1 to full-screen spot 1.
	/// </summary>
	public void ShowiMobileSpotIn(int _no = 0)
	{
		switch (_no)
		{
		case 0:
			IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_0);
			break;
		case 1:
			IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_1);
			break;
		default:
			IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_0);
			break;
		}
	}
	public enum BANNER_POS{
		TOP,
		BOTTOM,
		MAX
		
	};

	/// <summary>
	/// The first call with _flg true creates the banner and keeps its view id; later calls only
	/// toggle its visibility. A first call with _flg false does nothing and leaves the banner
	/// uncreated.
	/// </summary>
	public void ShowiMobileBanner(BANNER_POS _pos, bool _flg = true)
	{
		//　すでに予告が表示されていたら表示・非表示を切り替えて、何もしない
		if( _pos == BANNER_POS.TOP )
		{
			if (this.mTopBannerInitFlg)
			{
				IMobileSdkAdsUnityPlugin.setVisibility(this.miMobileBannerViewIdTop, _flg);
				// 予告が表示されていなければ、予告を表示して、予告表示のフラグを「表示中」にする
			}
			else {
				if (_flg)
				{
					this.miMobileBannerViewIdTop = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_BANNER_TOP_ID, IMobileSdkAdsUnityPlugin.AdType.Banner,//表示する枠
					                                                             IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,                //表示位置　横方向
					                                                             IMobileSdkAdsUnityPlugin.AdValignPosition.Top,                  //表示位置　縦方向
					                                                             true);
					this.mTopBannerInitFlg = true;
				}
			}
		}
		else if( _pos == BANNER_POS.BOTTOM )
		{
			if (this.mBottomBannerInitFlg)
			{
				IMobileSdkAdsUnityPlugin.setVisibility(this.miMobileBannerViewIdBottom, _flg);
			}
			else {
				if (_flg)
				{
					this.miMobileBannerViewIdBottom = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_BANNER_BOTTOM_ID, IMobileSdkAdsUnityPlugin.AdType.Banner,//表示する枠
					                                                                IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,          //表示位置　横方向
					                                                                IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom,         //表示位置　縦方向
					                                                                true);
					this.mBottomBannerInitFlg = true;
				}
			}
		}
	}
	public void ShowiMobileSpotWall()
	{
		IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_WALL_ID);
	}
	/// <summary>
	/// Every value of _no shows the same text pop-up spot.
	/// </summary>
	public void ShowiMobileTextPopUp(int _no = 0)
	{
		switch(_no)
		{
		case 0:
			IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID);
			break;
		case 1:
			IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID);
			break;
		default:
			IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID);
			break;
		}
	}
	/// <summary>
	/// These three calls pass straight to slot 0's NativeAdManager, so its mAdObj must be assigned
	/// before use.
	/// </summary>
	public bool IsNativeAdLoading()
	{
		return this.mImNativeAdParam.mAdObj.IsLoading();
	}
	public void SetNativeAdAllowSceneActivation()
	{
		this.mImNativeAdParam.mAdObj.AllowSceneActivation();
	}
	
	/// <summary>
	/// Only slot 0 does anything; 1 and 2 fall through. For slot 0 it shows a house ad only while
	/// no real native ad has arrived and _flg asks to show, then always passes _flg to Show so the
	/// same call can also hide.
	/// </summary>
	public void ShowNativeAd(int _no = 0, bool _flg = true, string _scenename="", bool _isChallenge=false)
	{
		switch(_no)
		{
		case 0:
			if(this.mImNativeAdParam.mIsAdInit == false)
			{
				if(_flg == true)
				{
					if(this.mImNativeAdParam.mAdObj.mAdTitle != null)
					{
						this.mImNativeAdParam.mAdObj.mAdTitle.text = this.mNativeHouseAdTitle[this.mNativeHouseAdNo, Define.IsEnglishLanguage() ? 0 : 1];
					}
					if(this.mImNativeAdParam.mAdObj.mAdDescription != null)
					{
						this.mImNativeAdParam.mAdObj.mAdDescription.text = this.mNativeHouseAdDesc[this.mNativeHouseAdNo, Define.IsEnglishLanguage() ? 0 : 1];
					}

					if (Define.IsEnglishLanguage())
					{
						if (this.mImNativeAdParam.mAdObj.mAdTex != null) {
							this.mImNativeAdParam.mAdObj.mAdTex.texture = this.mNativeHouseAdEn [this.mNativeHouseAdNo];
						}
						this.mImNativeAdParam.mAdObj.SetHouseAdClickListener (this.mNativeHouseAdNo);
						// Advances the house-ad rotation modulo the texture count; with 2 textures
						// the index runs 0, 1, 0. The English and Japanese branches share the
						// index but wrap on their own array's length.
						this.mNativeHouseAdNo = (this.mNativeHouseAdNo+1) % this.mNativeHouseAdEn.Length;
					}
					else
					{
						if(this.mImNativeAdParam.mAdObj.mAdTex != null)
						{
							this.mImNativeAdParam.mAdObj.mAdTex.texture = this.mNativeHouseAd[this.mNativeHouseAdNo];
							
						}
						this.mImNativeAdParam.mAdObj.SetHouseAdClickListener(this.mNativeHouseAdNo);
						this.mNativeHouseAdNo = (this.mNativeHouseAdNo+1) % this.mNativeHouseAd.Length;
					}
				}
			}
			this.mImNativeAdParam.mAdObj.Show(_flg,_scenename,_isChallenge);
			break;
		case 1:
			break;
		case 2:
			break;
		}
	}
	
	/// <summary>
	/// mAdReceiver makes this a one-time request for slot 0; the shown code never resets it.
	/// Offline calls do nothing and leave the flag false, so a later call can still try.
	/// </summary>
	public void RequestNativeAd(int _no)
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			switch(_no)
			{
			case 0:
				if(this.mImNativeAdParam.mAdReceiver == false)
				{
					IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_0,this.mImNativeAdParam.mImAdCallBack,true);
					this.mImNativeAdParam.mAdReceiver = true;
				}
				
				break;
			case 1:
				break;
			}
		}
	}
	/// <summary>
	/// Reports whether the slot's view object is active, not whether an ad was received; unknown
	/// numbers return false.
	/// </summary>
	public bool IsShowNativeAd(int _no)
	{
		switch(_no)
		{
		case 0:
			return this.mImNativeAdParam.mAdObj.gameObject.activeSelf;
		case 1:
			return this.mImNativeAdParam2.mAdObj.gameObject.activeSelf;
		case 2:
			return this.mImNativeAdParam3.mAdObj.gameObject.activeSelf;
		}
		
		return false;
	}
	public void NativeLoadStart(System.Action _callBack)
	{
		this.mImNativeAdParam.mAdObj.LoadStart(_callBack);
	}
	
	private void imobileSdkAdsSpotDidReady(string value) {
	}
	
	/// <summary>
	/// When a spot fails and its native slot has no ad yet, the data request is issued again. The
	/// match is a substring test on the SDK's value string, and the else-if retries at most one
	/// slot per event.
	/// </summary>
	private void imobileSdkAdsSpotDidFail(string value) {
		if(this.mImNativeAdParam.mIsAdInit == false && value.IndexOf(I_MOBILE_NATIVE_ID_0)>=0)
		{
			IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_0,this.mImNativeAdParam.mImAdCallBack,true);
			this.mImNativeAdParam.mAdReceiver = true;
		}
		else if(this.mImNativeAdParam2.mIsAdInit == false && value.IndexOf(I_MOBILE_NATIVE_ID_1)>=0)
		{
			IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_1,this.mImNativeAdParam2.mImAdCallBack,true);
			this.mImNativeAdParam2.mAdReceiver = true;
		}
	}
	
	private void imobileSdkAdsSpotDidShow(string value) {
	}
	
	private void imobileSdkAdsSpotDidClick(string value) {
	}
	
	private void imobileSdkAdsSpotDidClose(string value) {
	}
	
	public void ShowBead()
	{
	}
	
	/// <summary>
	/// Offline calls return before touching the banner state, so a banner asked for while offline
	/// is not created until a later call.
	/// </summary>
	public void ShowBanner (BANNER_POS _pos, bool _flg = true)
	{
		// ネットワークに接続されていれば広告を表示する
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{ return; }
		
		this.ShowiMobileBanner(_pos, _flg);
		
	}
	
	/// <summary>
	/// Same mapping as ShowiMobileSpotIn, checked against reachability first.
	/// </summary>
	public void ShowInterstitial(int _no = 0)
	{
		// ネットワークに接続されていれば広告を表示する
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{ return; }
		
		
		switch(_no)
		{
		case 0:
			this.ShowiMobileSpotIn(0);
			break;
		case 1:
			this.ShowiMobileSpotIn(1);
			break;
		default:
			this.ShowiMobileSpotIn(0);
			break;
		}
	}
	
	public delegate void EndVideoAdDelegate();
	
	/// <summary>
	/// A null callback keeps whatever was stored before, and the stored callback is never cleared,
	/// so it runs again at the end of every later video as well.
	/// </summary>
	public void PlayVideoAd(EndVideoAdDelegate _callback = null)
	{
		if(_callback != null)
		{
			endVideoAdDelegateMethod = _callback;
		}
		
		this.ShowMaioAd();
	}
	
	
	
	
	/// <summary>
	/// Every maio call builds a fresh AndroidJavaClass for the bridge, so these methods need the
	/// Android player.
	/// </summary>
	public string GetMaioSdkVersion() {
		
		AndroidJavaClass ajc = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		return ajc.CallStatic<string>("getSdkVersion");
	}
	
	public void SetMaioAdTestMode(bool adTestMode) {
		
		AndroidJavaClass ajc = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		ajc.CallStatic("setAdTestMode", new object[]{adTestMode});
	}
	
	public void InitMaio(string mediaId, string gameName) {
		
		AndroidJavaClass ajc = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		ajc.CallStatic("init", new object[]{mediaId, gameName});
	}
	
	public void ShowMaio() {
		
		AndroidJavaClass ajc = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		ajc.CallStatic("show");
	}
	
	/// <summary>
	/// Asks the bridge whether an ad is ready and shows it only then; if none is ready nothing
	/// happens and the end callback does not fire.
	/// </summary>
	public void ShowMaioAd()
	{
		AndroidJavaClass ajc = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		if(ajc.CallStatic<bool>("canShow") == true)
		{
			ShowMaio();
		}
	}
	public bool IsCanShowMaio()
	{
		AndroidJavaClass ajc = new AndroidJavaClass("maiounitysample.maiounitylibrary.MaioBridge");
		return ajc.CallStatic<bool>("canShow");
	}
	
	public void OnChangedCanShowEventHandler(string newValue) {
		Debug.Log("OnChangedCanShowEventHandler has been called " + newValue);
	}
	
	public void OnOpenAdEventHandler(string zoneEid) {
		Debug.Log("OnOpenAdEventHandler has been called");
	}
	
	public void OnStartAdEventHandler(string zoneEid) {
		Debug.Log("OnStartAdEventHandler has been called");
	}
	
	public void OnClosedAdEventHandler(string zoneEid) {
		Debug.Log("OnClosedAdEventHandler has been called");
		
		
	}
	
	public void OnClickedAdEventHandler(string zoneEid) {
		Debug.Log("OnClickedAdEventHandler has been called");
	}
	
	public void OnFailedEventHandler(string reason) {
		Debug.Log("OnFailedEventHandler has been called");

	}
	private EndVideoAdDelegate endVideoAdDelegateMethod;
	/// <summary>
	/// The skipped flag is only logged; the stored callback runs either way.
	/// </summary>
	public void OnFinishedAdEventHandler(string skippedstr) {
		Debug.Log("OnFinishedAdEventHandler has been called " + skippedstr);


		if(this.endVideoAdDelegateMethod != null)
		{
			this.endVideoAdDelegateMethod();
		}

	}
    public void ShowShare(string _title, string _text)
    {
        return;
    }
    /// <summary>
    /// LINEシェア
    /// </summary>
    /// <param name="_text">Text.</param>
    public void ShowShareLine(string _text)
    {
        // Text is URL-escaped as UTF-8 before it is appended to the share query string.
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(_text, System.Text.Encoding.UTF8));
    }
    /// <summary>
    /// twitterのアプリが起動していなくても起動できるシェア
    /// </summary>
    /// <param name="_text">Text.</param>
    public void ShowShareTwitter(string _text)
    {
        // The fixed hashtag is appended before escaping, so it is encoded along with the user
        // text.
        Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(_text+ " #俺に引けないテーブルクロスはない！！"));
    }
    
    /// <summary>
    /// Converts a pixel size to density-independent units, rounding half up: size 150 at density
    /// 1.5 gives 100 + 0.5, which truncates to 100.
    /// </summary>
    private static int getDensitySize(int size)
    {
        AndroidJavaObject outMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
        // 現在のDensityを取得する
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
        AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
        display.Call("getMetrics", outMetrics);
        float density = outMetrics.Get<float>("density");
        // Densityから独自サイズに変換する
        return (int)(size / density + 0.5f);
    }
	
	
	/// <summary>
	/// True when maio reports an ad ready to show.
	/// </summary>
	public bool IsVideoAdsEffectively()
	{
		return IsCanShowMaio();
	}
	/// <summary>
	/// Places a new copy of the no-video dialog under the camera anchor at its centre, with a z of
	/// 5. GameObject.Find returns null when that path is missing, and SetParent then throws.
	/// </summary>
	public void ShowDialog()
	{
		GameObject mainAnchor = GameObject.Find("tk2dCamera/MainAnchor");
		GameObject dialog = GameObject.Instantiate(this.mNotMovieDialog);
		dialog.transform.SetParent(mainAnchor.transform);
		dialog.transform.localPosition = new Vector3(0.0f, 0.0f, 5.0f);
		
	}
	
	public void ClickDialog()
	{
		
	}
	/// <summary>
	/// Waits half a second and ends without other effect.
	/// </summary>
	IEnumerator _DialogClose()
	{		
		yield return new WaitForSeconds(0.5f);
	}
	public void ShowReviewDialog()
	{
		
	}
	   private void ShowReview()
	   {
	   }
	
}
