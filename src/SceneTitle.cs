/*
 * Runs the title screen. Start syncs the sound button with the BGM state, starts the title music
 * and ads, picks a random character, starts the logo intro and unlocks the first three stages.
 * Update cycles the background through four scale frames and sends the Home, Escape and Menu keys
 * to either the help page or a quit dialog. The public ...ButtonDown handlers are wired to UI
 * buttons; every one with a body does nothing while TransitionManager reports a fade, and several
 * of them load another scene. The logo intro is a chain of iTween tweens and Invoke calls that
 * ends in an endless up-and-down bob.
 */
using System;
using IMobile.Impl;
using PostExtension;
using UnityEngine;
using iMobile;


public class SceneTitle : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene reloads: the text popup ad is shown only on the first title
    /// load in a run of the app.
    /// </summary>
    private static bool isShowTextAd = true;
    /// <summary>
    /// Also static; it lets Start reset the saved stage-select page to 0 only on the first title
    /// load of a run.
    /// </summary>
    private static bool isFirstBoot = true;
    
    /// <summary>
    /// Its texture follows the BGM volume: it is set in Start and flipped in SoundButtonDown.
    /// </summary>
    public tk2dButtonController mSoundButton;
    /// <summary>
    /// Seconds each background frame stays up before ChangeIntensiveAnimation moves to the next
    /// one.
    /// </summary>
    private const float ANIMATION_INTERVAL = 0.2f;
    
    public GameObject helpWindowAnchor;
    public HelpManager mHelpPage;

    [SerializeField]
    private tk2dSpriteController charaSprite;
    [SerializeField]
    private tk2dSprite backGroundSprite;
    [SerializeField]
    private tk2dSpriteController logoSprite;
    [SerializeField]
    private tk2dSpriteCollectionData[] charaSpriteCollection;
    [SerializeField]
    private ParticleSystem logoEffect;
    public GameObject startButton;
    
    /// <summary>
    /// Time since the last background frame switch; it resets to 0 once it passes
    /// ANIMATION_INTERVAL.
    /// </summary>
    private float animationTimeCnt;
    /// <summary>
    /// Current background frame, cycling 0 to 3.
    /// </summary>
    private int animationState;

    /// <summary>
    /// PlayerPrefs key shared by StartButtonDown and EndlessButtonDown, so whichever is pressed
    /// first shows help once, and once the value is 1 neither shows it again.
    /// </summary>
    private string _saveHelpIsOpen = "SAVE_HELP_ISOPEN";

    // Use this for initialization
    private void Start()
    {
        // サウンド
        if (SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume()) {
            mSoundButton.TextureName = "btn_sound_on";
        } else {
            mSoundButton.TextureName = "btn_sound_off";
        }

        // BGMが鳴っていれば止める
        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Title", 0.9f, 0f);
        AdManager.Instance.ShowInterstitial(0);
        AdManager.Instance.RequestNativeAd(0);
        if (isShowTextAd)
        {
            isShowTextAd = false;
            AdManager.Instance.ShowiMobileTextPopUp(0);
        }

        // ランダムでキャラを変更する
        ChangeRandomChara();

        // タイトルアニメーション
        PlayLogoAnimation();

        // The logo particle stays hidden until PlayLogoEffect turns it on 1.55 s into the intro.
        logoEffect.gameObject.SetActive(false);

        // Stages 0, 1 and 2 are marked released on every title load, not only the first.
        for (int n = 0; n < 3; n++) {
            SingletonMonoBehaviour<GameManager>.Instance.SetStageRelease(n, true);
        }

        if (isFirstBoot)
        {
            isFirstBoot = false;
            PlayerPrefs.SetInt(StageSelectScene.SAVE_STAGE_SELECT_PAGE, 0);
        }
    }
    
    // Update is called once per frame
    private void Update()
    {
        // Any time past the interval is dropped when the counter resets, so each frame lasts
        // slightly more than 0.2 s and a full four-frame cycle slightly more than 0.8 s.
        animationTimeCnt += Time.deltaTime;
        if (animationTimeCnt > ANIMATION_INTERVAL)
        {
            animationTimeCnt = 0f;
            animationState++;
            if (animationState >= 4)
            {
                animationState = 0;
            }
            ChangeIntensiveAnimation();
        }

        // WindowsでのESCキーか、AndroidでのBackキーを押したら、ダイアログオープンスクリプトを呼ぶ
        if ((Input.GetKeyDown(KeyCode.Home)) || (Input.GetKeyDown(KeyCode.Escape)) || (Input.GetKeyDown(KeyCode.Menu)))
        {
            // Key presses are ignored during a fade, so no dialog opens while a scene change is
            // under way.
            if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
            {
                return;
            }
            
            // Back closes the help page when it is open, and only offers to quit when it is not.
            if (SingletonCustom<HelpManager>.Instance.IsShowHelp())
            {
                SingletonCustom<HelpManager>.Instance.ClickBackButton();
            }
            else
            {
                // The arrays pair up by index: the first button (yes) gets this object and the
                // method name QuitGame, the second (no) gets no target, so renaming QuitGame would
                // unhook the yes button.
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("ゲームを" + Environment.NewLine + "終了しますか？", new [] { this.gameObject, null }, new[] { "QuitGame", string.Empty }, new [] { "はい", "いいえ" }, -1f, 0f, -1f, -1f, false);
            }
        }
    }

    private void QuitGame()
    {
        Application.Quit();
    }
    
    #region タイトルアニメーション
    /// <summary>
    /// Timeline from the call: from 0.5 to 1.5 s the logo grows from 0 to full scale and rotates
    /// toward z -1080; from 0.5 to 1.0 s it rises to y 578 and from 1.0 to 1.5 s it falls back to
    /// 428; at 1.55 s it shakes for 0.5 s and the particles turn on; at 2.05 s the endless bob
    /// begins.
    /// </summary>
    private void PlayLogoAnimation()
    {
        logoSprite.transform.SetLocalScale(0f, 0f, 1f);
        iTween.ScaleTo(logoSprite.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1.0f, "delay", 0.5f, "easetype", iTween.EaseType.easeInQuad));

        iTween.MoveTo(logoSprite.gameObject, iTween.Hash("y", 578f, "time", 0.5f, "delay", 0.5f, "isLocal", true, "easetype", iTween.EaseType.easeOutCubic));
        // Its delay equals the end of the rise, so the logo goes up and then drops back to its
        // resting height.
        iTween.MoveTo(logoSprite.gameObject, iTween.Hash("y", 428f, "time", 0.5f, "delay", 1.0f, "isLocal", true, "easetype", iTween.EaseType.easeInCubic));

        iTween.RotateTo(logoSprite.gameObject, iTween.Hash("z", -1080f, "time", 1f, "delay", 0.5f, "isLocal", true, "easetype", iTween.EaseType.linear));

        iTween.ShakePosition(logoSprite.gameObject, iTween.Hash("x", 10f, "y", 10f, "time", 0.5f, "delay", 1.55f));

        // パーティクル再生
        Invoke("PlayLogoEffect", 1.55f);
        // Invoke finds methods by name, so renaming PlayLogoEffect or PlayLogoShakeAnimation
        // breaks these calls; 2.05 s is when the 0.5 s shake that began at 1.55 s ends.
        Invoke("PlayLogoShakeAnimation", 2.05f);

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("jump", 0.7f);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("collision", 1.5f);
        // Random.Range with int arguments excludes the upper bound, so this plays title_0, title_1
        // or title_2.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("title_" + UnityEngine.Random.Range(0, 3), 2.3f);
    }

    private void PlayLogoEffect()
    {
        logoEffect.gameObject.SetActive(true);
    }

    private void PlayLogoShakeAnimation()
    {
        // Snaps the logo to its resting point (x 10, y 428, z -100) once the shake is over, so the
        // bob starts from a fixed place.
        logoSprite.transform.SetLocalPosition(10f, 428f, 0 - 100);
        OnCompleteLogoUp();
    }
    
    private void PlayTitleSe()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("title_" + UnityEngine.Random.Range(0, 3), 0f);
    }

    /// <summary>
    /// This method and OnCompleteLogoDown name each other as iTween oncomplete callbacks on this
    /// object, so the logo moves between y 428 and 438, two seconds each way, for as long as the
    /// scene is up.
    /// </summary>
    private void OnCompleteLogoUp()
    {
        iTween.MoveTo(logoSprite.gameObject, iTween.Hash("y", 428f + 10f, "time", 2f, "isLocal", true, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "OnCompleteLogoDown", "oncompletetarget", this.gameObject));
    }

    private void OnCompleteLogoDown()
    {
        iTween.MoveTo(logoSprite.gameObject, iTween.Hash("y", 428f, "time", 2f, "isLocal", true, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "OnCompleteLogoUp", "oncompletetarget", this.gameObject));
    }

    #endregion

    /// <summary>
    /// Frames 0–3 are: normal, mirrored on x, enlarged to 1.1, and mirrored and enlarged to 1.05.
    /// </summary>
    private void ChangeIntensiveAnimation()
    {
        switch (animationState)
        {
            case 0:
                backGroundSprite.scale = new Vector3(1f, 1f, 1f);
                break;
            case 1:
                backGroundSprite.scale = new Vector3(-1f, 1f, 1f);
                break;
            case 2:
                backGroundSprite.scale = new Vector3(1.1f, 1.1f, 1f);
                break;
            case 3:
                backGroundSprite.scale = new Vector3(-1.05f, 1.05f, 1f);
                break;
        }
    }

    /// <summary>
    /// On the first press ever (key at 0), help is shown instead, with this method as the first
    /// ShowHelp argument, and the key is saved as 1; if HelpManager calls that argument back, the
    /// rerun finds the key set and loads StageSelect.
    /// </summary>
    public void StartButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        if (PlayerPrefs.GetInt(_saveHelpIsOpen, 0) == 0)
        {
            SingletonCustom<HelpManager>.Instance.ShowHelp(StartButtonDown, null);
            PlayerPrefs.SetInt(_saveHelpIsOpen, 1);
            
            return;
        }
        
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("StageSelect");
    }

    public void EndlessButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        
        if (PlayerPrefs.GetInt(_saveHelpIsOpen, 0) == 0)
        {
            SingletonCustom<HelpManager>.Instance.ShowHelp(EndlessButtonDown, null);
            PlayerPrefs.SetInt(_saveHelpIsOpen, 1);
            
            return;
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);

        // Set before the load, so the value is in place when Main starts.
        SingletonMonoBehaviour<GameManager>.Instance.selectGameMode = SceneMain.GameMode.Challenge;
        // エンドレス用
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Main");
    }

    public void CollectionButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Collection");
    }

    public void RankingButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        // Every entry to the ranking from the title starts on the TODAY list.
        SingletonMonoBehaviour<GameManager>.Instance.SetRankingType(GameManager.RankingType.TODAY);

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Ranking");
    }

    public void LormeRioAppsButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void TorrirenAppsButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
        Application.OpenURL("http://www.publisher.example/apps.html");
    }

    public void LineButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        // 画像付きでシェア
        PostShare.ToLINE();

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
    }

    public void TwitterButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        // 画像付きでシェア
        PostShare.ToTwitter();

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
    }

    public void HelpButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        // Both ShowHelp arguments are null here, unlike in the start handlers, so no method is
        // handed over to run after help.
        SingletonCustom<HelpManager>.Instance.ShowHelp(null, null);

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
    }

    public void ShareButtonDown()
    {

    }

    /// <summary>
    /// Checks only the BGM volume: if it is on, both volumes go to 0; if not, both go to 1, and the
    /// button texture follows.
    /// </summary>
    public void SoundButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }

        if (SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume()) {
            mSoundButton.TextureName = "btn_sound_off";
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolume(0, 0);
        } else {
            mSoundButton.TextureName = "btn_sound_on";
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolume(1f, 1f);
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
    }

    private void ChangeRandomChara()
    {
        // Random.Range(0, 6) gives 0–5; values 0–4 use sprite collection 0 and 5 uses collection
        // 1.
        var randomValue = UnityEngine.Random.Range(0, 6);

        if (randomValue <= 4)
        {
            charaSprite.SetCollectionData(charaSpriteCollection[0]);
        }
        else
        {
            charaSprite.SetCollectionData(charaSpriteCollection[1]);
        }

        // For example, 3 gives texture title_chara_3.
        charaSprite.TextureName = "title_chara_" + randomValue.ToString();

        // The same number is cast to SceneMain.PlayerType to choose a local position set by hand;
        // every case uses z -80 (80 - 160), and a value with no case keeps the current position.
        switch ((SceneMain.PlayerType)randomValue)
        {
            case SceneMain.PlayerType.Kimotetzu:
                charaSprite.transform.SetLocalPosition(27.2f, -7.4f, 80 - 160);
                break;
            case SceneMain.PlayerType.Fukatsu:
                charaSprite.transform.SetLocalPosition(0f, -193f, 80 - 160);
                break;
            case SceneMain.PlayerType.Bajjo:
                charaSprite.transform.SetLocalPosition(0f, -72f, 80 - 160);
                break;
            case SceneMain.PlayerType.Nizisisei:
                charaSprite.transform.SetLocalPosition(6f, -89f, 80 - 160);
                break;
            case SceneMain.PlayerType.KochokochoKimoiyo:
                charaSprite.transform.SetLocalPosition(-5f, -46.3f, 80 - 160);
                break;
            case SceneMain.PlayerType.Koupenheima:
                charaSprite.transform.SetLocalPosition(4f, -98.2f, 80 - 160);
                break;
        }
    }

    /// <summary>
    /// セーブデータをリセットする
    /// </summary>
    private void DebugInitButtonDown()
    {
        // Sets the first-boot flag, writes it out with Flush, then reloads the Title scene.
        PlayerPrefsFast.SetBool(Define.SAVE_ISFIRST, true);
        PlayerPrefsFast.Flush();
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title", 0.5f);
    }
}
