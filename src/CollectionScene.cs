/*
 * Runs the collection screen. It has a paged stage list whose arrows and page dots follow the
 * scroll position, buttons for going back to the title and for sharing, and pose selection, which
 * places the characters and plays their animation and voice. Update initializes on the first
 * frame. After that it refreshes the arrows and dots every frame, handles the back keys, and
 * clears the animation lock 0.6 seconds after it is set. While the lock is on, selections are
 * ignored; CollectionCharacterAnim also sets the lock when the characters return to their start
 * pose.
 */
using UnityEngine;

public class CollectionScene : SingletonMonoBehaviour<CollectionScene> {


    public GameObject mStageSelectPanel;
    public ScrollManager mScrollManagerStage;
    public tk2dSprite mRightArrowStage;
    public tk2dSprite mLeftArrowStage;

    [SerializeField]
    private tk2dSpriteController[] pageDots;


    [SerializeField]
    private SelectCollectionManager selectCollectionManager;

    [SerializeField]
    private tk2dButtonController voiceButton;

    bool isInit = false;
    /// <summary>
    /// Page index copied from the scroll each frame; Init first seeds it from the saved stage
    /// selection.
    /// </summary>
    int mBeforePageNo = 0;

    private bool isAnimation;

    /// <summary>
    /// Seconds since isAnimation was set; it goes back to 0 when the count reaches 0.6.
    /// </summary>
    float animationCount = 0;

    private int selectCollectionNo = -1;

    /// <summary>
    /// Sound index for the chosen pose, with indices 0 and 3 swapped; the voice button replays it.
    /// </summary>
    private int selectVoiceNo;

    private bool isPoseUnlock;
	void Update () {
        if (!isInit)
        {
            Init();
        }

            SetArrow();


        SetPageDots();
		if(Input.GetKeyDown(KeyCode.Home) ||
           Input.GetKeyDown(KeyCode.Escape) ||
           Input.GetKeyDown(KeyCode.Menu))
        {
            // The back keys are ignored during a fade, as every other button here is, so a second
            // scene load is not requested.
            if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
            {
                return;
            }
            TitleButtonDown();
        }


        if (isAnimation)
        {
            animationCount += Time.deltaTime;

            // For example, at 60 fps about 36 frames pass before another pose can be chosen.
            if (animationCount >= 0.6f)
            {
                isAnimation = false;
                animationCount = 0;
            }
        }
	}


    void Init()
    {
        // Defaults to 0 when nothing is saved; SetArrow overwrites it from the scroll later in the
        // same Update.
        mBeforePageNo = PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE, 0);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Collection",0.9f);
        mStageSelectPanel.SetActive(true);

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

        // The voice button stays hidden until an unlocked pose is selected.
        voiceButton.gameObject.SetActive(false);
        isInit = true;
    }

    void SetArrow()
    {
        if (mStageSelectPanel.activeSelf)
        {
            mBeforePageNo = mScrollManagerStage.GetNowAnchorNo();

            // The arrows hide at the ends: page 0 shows no left arrow, and page 4 is treated as
            // the last page, with no right arrow.
            if (mScrollManagerStage.GetNowAnchorNo() == 0)
            {
                if (mLeftArrowStage.gameObject.activeSelf)
                {
                    mLeftArrowStage.gameObject.SetActive(false);
                }
            }
            else
            {
                mLeftArrowStage.gameObject.SetActive(true);
            }

            if (mScrollManagerStage.GetNowAnchorNo() == 4)
            {
                if (mRightArrowStage.gameObject.activeSelf)
                {
                    mRightArrowStage.gameObject.SetActive(false);
                }
            }
            else
            {
                mRightArrowStage.gameObject.SetActive(true);
            }
        }
    }

    void SetPageDots()
    {
        // The dot whose index equals the current page is white and all the others are black; with
        // no dots, the loop does nothing.
        for (int i = 0; i < pageDots.Length; i++)
        {
            if (i == mScrollManagerStage.GetNowAnchorNo())
            {
                pageDots[i].TextureName = "page_white_circle";
            }
            else
            {
                pageDots[i].TextureName = "page_black_circle";
            }
        }
    }

    public void RightButtonDownCollection()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("button");
        int nowPageNo = mScrollManagerStage.GetNowAnchorNo();
        // Nothing limits the index here; the right arrow is hidden on page 4, so it isn't offered
        // where this would go past it.
        ++nowPageNo;

        mScrollManagerStage.ForcingMove(nowPageNo);

    }

    public void LeftButtonDownCollection()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("button");
        int nowPageNo = mScrollManagerStage.GetNowAnchorNo();

        --nowPageNo;

        mScrollManagerStage.ForcingMove(nowPageNo);
    }

    public void TitleButtonDown()
    {
        //フェード中なら戻る
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
    }

    public void LineButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }

        PostShare.ToLINE();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
    }
    public void TwitterButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }

        PostShare.ToTwitter();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

    }

    public void SelectCollection(int _no ,bool _isUnlock)
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }

        if (!isAnimation)
        {
            // Index ranges pick the characters: indices below POSE_SAITOU_NUM choose the first
            // type, the next POSE_TAKASHI_NUM indices the second, and the rest the pair, which
            // also receives the index for its placement. For example, with counts of 10 and 10,
            // index 12 picks the second type and 25 the pair.
            if (_no < Define.POSE_SAITOU_NUM)
            {
                selectCollectionManager.ChangeCharaType(SelectCollectionManager.CharaType.SAITOU);
            }
            else if (_no >= Define.POSE_SAITOU_NUM && _no < Define.POSE_SAITOU_NUM + Define.POSE_TAKASHI_NUM)
            {
                selectCollectionManager.ChangeCharaType(SelectCollectionManager.CharaType.TAKASHI);
            }
            else if (_no >= Define.POSE_SAITOU_NUM + Define.POSE_TAKASHI_NUM)
            {
                selectCollectionManager.ChangeCharaType(SelectCollectionManager.CharaType.PAIR, _no);
            }


            // Every model in the manager, shown or hidden, is told to play the pose and restart
            // its idle countdown; the parent's Y rotation is set to 0.
            for (int i = 0; i < selectCollectionManager.GetAllChara().Length; i++)
            {
                selectCollectionManager.transform.SetLocalEulerAnglesY(0);

                selectCollectionManager.GetAllChara()[i].GetComponent<CollectionCharacterAnim>().PlayAnim(_no);
                selectCollectionManager.GetAllChara()[i].GetComponent<CollectionCharacterAnim>().InitStartPoseCount();
            }

            ChangeCharaMaterial(_isUnlock);
            selectCollectionNo = _no;

            isAnimation = true;
            selectVoiceNo = _no;

            // Sound indices 0 and 3 are swapped: pose 0 plays pose_3, pose 3 plays pose_0, and
            // every other index plays its own sound.
            if (selectVoiceNo == 0)
            {
                selectVoiceNo = 3;
            }
            else if (selectVoiceNo == 3)
            {
                 selectVoiceNo = 0;
            }

            // Locked poses still animate and show the lock material, but they play no voice and
            // the voice button is hidden.
            if (_isUnlock)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("pose_" + selectVoiceNo);
            }

            SetActiveVoiceButton(_isUnlock);
        }
    }

    public void ChangeCharaMaterial(bool _isUnlock)
    {
        selectCollectionManager.ChangeCharaMaterial(_isUnlock);
    }

    public void VoiceButtonDown()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }

        // Replaying the voice also restarts each character's idle countdown, so the pose stays up
        // for another 3 seconds without a touch.
        for (int i = 0; i < selectCollectionManager.GetAllChara().Length; i++)
        {
            selectCollectionManager.GetAllChara()[i].GetComponent<CollectionCharacterAnim>().InitStartPoseCount();
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("pose_" + selectVoiceNo);
        
    }


    public void SetActiveVoiceButton(bool _value)
    {
        voiceButton.gameObject.SetActive(_value);
    }

    public void SetPlayAnimationFlg(bool _value)
    {
        // CollectionCharacterAnim calls this with true on a return to the start pose, which starts
        // another 0.6 second lock.
        isAnimation = _value;
    }
}
