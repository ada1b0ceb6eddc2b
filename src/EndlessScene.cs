/*
 * Runs one endless-mode play scene. Start picks one of the first 15 stage prefabs at random and
 * applies its floor material, colour and BGM volume. It then either pauses and shows a first-time
 * help sprite, or calls Init straight away. Init, reached directly or through FirstButtonDown,
 * starts the StartDirection countdown, which sets isStart when GO appears; Update does nothing
 * until both isInit and isStart are true. The scene buttons load other scenes through
 * TransitionManager, and each then calls SceneChange to resume and clear Pauser state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class EndlessScene : MonoBehaviour
{
    public Camera mTk2dCamera;
    public tk2dSprite mStartDirectionNo;

    public tk2dSprite mCameraFlashImage;
    public GameOverEndless mGameOver;

    public GameObject gamePausePanel;
    public GameObject gameoverPanel;

    public TextMesh	massCntText;	//マス数

    public Material[] mFloorMat;
    public MeshRenderer mFloorMesh;

    public Light directionalLight;
    public GameObject mFirstSprite;

    public Vector3[] meshPos = new Vector3[256];

    private int tableNum = 1;
    [Range(0f,1f)]
    public float mPercent;

    public GameObject[] stagePrf;

    // Touch情報を格納
    private Touch[] mTouchInfo = new Touch[2];
    // 移動量の最大値
    private float touchDeltaPosMax;
    // タッチ開始からの経過時間
    private float touchDeltaTime;

    private float mTouchTime;
    private float mFirstTouchTime;
    private int mTouchCount;
    private bool isStart;
    private bool isGameEnd;
    private bool isCheck;
    private bool isTimeCheck;
    private bool isTimeOver;
    private bool isPause;
    private bool isColClothCheck;
    private bool isPull;
    private bool isPlaySE;
    private bool isStartCheckTime;
    public bool isInit;

    public GameObject mFloorObj;

    private int prevStageNo = -1;

    private int selectStageNo;
    private bool isDebug;

    void Start()
    {
        // Makes the pause panel bob 10 local units up and down on a one-second linear ping-pong
        // loop.
        iTween.MoveTo(gamePausePanel, iTween.Hash("y",gamePausePanel.transform.localPosition.y + 10.0f , "looptype",iTween.LoopType.pingPong, "islocal",true, "time",1f, "easeType",iTween.EaseType.linear));

        prevStageNo = -1;
        // The int overload of Random.Range excludes its upper bound, so the index is 0 to 14 and
        // stagePrf needs at least 15 entries. This selectStageNo is the scene's own field,
        // separate from GameManager.selectStageNo used by NextButtonDown.
        prevStageNo = selectStageNo = UnityEngine.Random.Range(0,15);

        GameObject obj = GameObject.Instantiate( stagePrf[selectStageNo]);
        StageData data = obj.GetComponent<StageData>();
        obj.transform.localPosition = Vector3.zero;

        // The stage's floorType enum is cast to an index into mFloorMat. The colour is written
        // onto that Material object itself before the material is assigned to the floor renderer.
        int floorIndex = (int)data.floorType;
        mFloorMat[floorIndex].color = data.GetFloorColor();
        mFloorMesh.GetComponent<Renderer>().material = mFloorMat[floorIndex];

        // BGM volume is changed only when the AudioManager reports BGM volume as enabled. A stage
        // with isBGM false is turned down to 0.01 rather than to zero.
        if ( SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume() == true )
        {
            if( data.isBGM == false )
            {
                SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(0.01f);
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(1f);
            }
        }

        // The help sprite is shown only while the flag on the GameManager singleton is unset. The
        // game stays paused until FirstButtonDown calls Init, which resumes it.
        if( SingletonMonoBehaviour<GameManager>.Instance.isFirstHelpPanel == false )
        {
            SingletonMonoBehaviour<GameManager>.Instance.isFirstHelpPanel = true;
            Pauser.Pause();
            mFirstSprite.SetActive(true);
        }
        else
        {
            mFirstSprite.SetActive(false);
            Init();
        }
    }

    void Init()
    {
        // The coroutine is started by its string name. The Pauser.Resume that follows undoes the
        // pause from the help path in Start.
        StartCoroutine("StartDirection");
        Pauser.Resume();
        isInit = true;
    }

    void FirstButtonDown()
    {
        mFirstSprite.SetActive(false);
        Init();
    }

	private void Update()
    {
        // Gameplay input is blocked until Init has run and the countdown has reached GO.
        if( isInit == false )
            return;
            
        if ( isStart == false )
            return;

        // Once the game has ended, the back, home and menu keys call ShowBead instead of toggling
        // the pause.
        if (isGameEnd == true)
        {
            if ( Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                AdManager.Instance.ShowBead();
            }

            return;
        }

        // This call comes before the pause check, so it runs every frame even while paused.
        TimeCountDown();

        if( Pauser.isPause == true )
            return;

        InputTouch();

        // Once InputTouch has set isCheck, it returns at once on later frames, and CheckGameClear
        // is then called every frame instead.
        if (isCheck == true)
        {
            CheckGameClear();
        }

        if ( Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            Pause();
        }
   }

    void TimeCountDown()
    {
    }

    void InputTouch()
    {
        if( isCheck == true )
            return;

        foreach (var touch in Input.touches)
        {
            // fingerID 0 か 1 以外なら終了
            if (touch.fingerId >= 2) break;

            mTouchInfo[touch.fingerId] = touch;

            // A touch in the top tenth of the screen ends InputTouch for this frame and skips the
            // timer and isCheck updates below; with Screen.height 1920, that is any y above 1728.
            if( touch.position.y > (Screen.height * 0.9f))
            {
                return;
            }
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    touchDeltaPosMax = 0.0f;
                    break;
                case TouchPhase.Moved:
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:
                    touchDeltaTime = 0.0f;
                    break;
                case TouchPhase.Canceled:
                    touchDeltaTime = 0.0f;
                    break;
            }
        }
        // touchDeltaTime grows while any finger is down and is reset to zero by an Ended or
        // Canceled phase.
        if (Input.touchCount >= 1)
            touchDeltaTime += Time.deltaTime;
     
        // Zero or one touch both count, so isCheck is set on a frame with no touches at all.
        if( Input.touchCount <= 1)
             isCheck = true;
    }
    
    void TimeCount()
    {
    }

    /// <summary>
    /// Shows the countdown sprite for one second each on its initial sprite, Count2, Count1 and
    /// CountGo. isStart is set when GO appears, so input opens then. One second later the sprite
    /// fades out and is hidden.
    /// </summary>
    IEnumerator StartDirection()
    {
        mStartDirectionNo.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        mStartDirectionNo.SetSprite("Count2");
        yield return new WaitForSeconds(1.0f);
        // Count1 is shifted 30 units left, and the matching +30 below puts the sprite back for
        // CountGo.
        mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x - 30f );
        mStartDirectionNo.SetSprite("Count1");
        yield return new WaitForSeconds(1.0f);
        mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x + 30 );
        mStartDirectionNo.SetSprite("CountGo");
        mFirstTouchTime = Time.time;
        isStart = true;
        yield return new WaitForSeconds(1.0f);

        // Fade
        {
            float fadeTimeCnt = 0;
            float fadeTime = 0.3f;

            while( fadeTimeCnt < fadeTime )
            {
                fadeTimeCnt += Time.deltaTime;

                // alpha is the fraction of the 0.3-second fade that has passed; at 0.15 s the
                // sprite's alpha is 0.5.
                float alpha = fadeTimeCnt / fadeTime;

                mStartDirectionNo.color = new Color( mStartDirectionNo.color.r, mStartDirectionNo.color.g, mStartDirectionNo.color.b, 1 - alpha );

                yield return 0;
            }
        }
        mStartDirectionNo.gameObject.SetActive(false);
    }

    void CheckGameClear()
    {
    }

    /// <summary>
    /// Toggles the pause state and the pause panel together. It does nothing after the game ends or
    /// before the countdown reaches GO. Resume calls this same toggle.
    /// </summary>
    public void Pause()
    {
        if (isGameEnd == true)
            return;

        if( isStart == false )
            return;

        if( Pauser.isPause == true )
        {
            Pauser.Resume();
            isPause = false;
            gamePausePanel.SetActive(false);
        }
        else
        {
            Pauser.Pause();
            isPause = true;
            gamePausePanel.SetActive(true);	
        }

    }

    public void Resume()
    {
        Pause();
    }

    public void Retry()
    {
        // Presses are ignored while TransitionManager reports isFading, so repeated taps during a
        // fade start no second load.
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
            return;

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Endless");
        // SceneChange resumes Pauser, clears its pause objects and calls ShowNativeAd with false
        // flags before the new scene takes over.
        SceneChange();
    }

    public void TitleButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
            return;

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");
        SceneChange();
    }

    public void MenuButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
            return;

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("StageSelect");
        SceneChange();
    }

    public void NextButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
            return;

        // On the last stage, Next goes back to stage select instead of incrementing.
        if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= Define.MAX_STAGE - 1)
        {
            SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("StageSelect");
        }
        else {
            SingletonMonoBehaviour<GameManager>.Instance.selectStageNo++;
            // The incremented stage number is saved to PlayerPrefs before Main is loaded. If
            // MAX_STAGE is 30, a selectStageNo of 28 becomes 29 and is saved, while 29 goes to
            // StageSelect.
            PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO, SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
            SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Main");
        }

        SceneChange();
    }

    void GameClear()
    {
        isGameEnd = true;
    }

    /// <summary>
    /// The isGameEnd guard makes the interstitial and the GameOverStart coroutine happen once.
    /// Setting isGameEnd also limits Update to the back-key check.
    /// </summary>
    public void StateGameOver()
    {
        if (isGameEnd == true)
            return;

        AdManager.Instance.ShowInterstitial(1);

        isGameEnd = true;

        StartCoroutine( "GameOverStart" );
    }

    /// <summary>
    /// After one second, hides the pause panel and calls ShowNativeAd with true flags.
    /// </summary>
    IEnumerator GameOverStart()
    {
        yield return new WaitForSeconds(1f);

        gamePausePanel.SetActive(false);

        // ゲームオーバー
        AdManager.Instance.ShowNativeAd( 1, true, string.Empty, true );
    }

    void ScreenShotButtonDown()
    {
        // Ignored until the countdown has reached GO.
        if ( isStart == false )
            return;

        StartCoroutine("CameraShot");
    }

    IEnumerator CameraShot()
    {
        // The pause panel is hidden during the flash. If the game is still paused when the flash
        // ends, the panel is shown again.
        if (isPause == true)
        {
            gamePausePanel.SetActive(false);
        }

        // The game pauses here and is resumed, or its pause panel shown again, after the flash.
        Pauser.Pause();

        // Four end-of-frame waits let four frames render before the flash begins.
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        // Fade
        {
            // The white flash fades in over 0.2 s, holds for 0.5 s, then fades out over 0.8 s.
            float cameraTimeCnt = 0;
            float cameraFlashTime = 0.2f;
            float cameraFlashBackTime = 0.8f;

            // カメラ白くする
            mCameraFlashImage.color = new Color(1, 1, 1, 0);
            mCameraFlashImage.gameObject.SetActive(true);
            while ( cameraTimeCnt < cameraFlashTime )
            {
                cameraTimeCnt += Time.deltaTime;

                float alpha = cameraTimeCnt / cameraFlashTime;

                mCameraFlashImage.color = new Color(1, 1, 1, alpha);

                yield return 0;
            }
            // The fade-out counts down from 0.8, with alpha equal to the remaining time over 0.8;
            // 0.4 s left gives alpha 0.5.
            cameraTimeCnt = cameraFlashBackTime;

            yield return new WaitForSeconds(0.5f);

            while ( cameraTimeCnt > 0f)
            {
                cameraTimeCnt -= Time.deltaTime;

                float alpha = cameraTimeCnt / cameraFlashBackTime;

                mCameraFlashImage.color = new Color(1, 1, 1, alpha);

                yield return 0;
            }

            mCameraFlashImage.gameObject.SetActive(false);

        }

        // A game that was paused before the flash goes back to its pause panel without resuming;
        // otherwise play resumes.
        if (isPause == true)
        {
            gamePausePanel.SetActive(true);
        }
        else
        {
            Pauser.Resume();
        }
    }

    void SceneChange()
    {
        Pauser.Resume();
        Pauser.PauseObjClear();
        AdManager.Instance.ShowNativeAd( 1, false, string.Empty, false );
    }
}
