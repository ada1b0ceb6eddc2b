/*
 * Controls the stage-select screen. Init runs on the first Update instead of in Start; after that,
 * every frame refreshes the page arrows and page dots from the scroll anchor and handles the back
 * keys. Pages are ScrollManager anchors 0 to 4. OnDisable writes the current page to PlayerPrefs,
 * and on a return from Title or StageSelect that page is reopened, while a return from any other
 * scene jumps to the page holding the selected stage. The public handlers return early while
 * TransitionManager is fading.
 */
using UnityEngine;

public class StageSelectScene : SingletonMonoBehaviour<StageSelectScene>
{
	/// <summary>
	/// Read in Init only when the previous scene was Title or StageSelect.
	/// </summary>
	public const string SAVE_STAGE_SELECT_PAGE = "SAVE_STAGE_SELECT_PAGE";
	/// <summary>
	/// A value of 0 or a missing key means the help has not yet been shown.
	/// </summary>
	const string SAVE_STAGE_SELECT_HELP_ISOPEN = "SAVE_STAGE_SELECT_HELP_ISOPEN";

	public GameObject mStageSelectPanel;
	public ScrollManager mScrollManagerStage;
	public tk2dSprite mRightArrowStage;
	public tk2dSprite mLeftArrowStage;
	[SerializeField]
	private tk2dSpriteController[] pageDots;
	/// <summary>
	/// Set inside Init so that Init runs only on the first frame.
	/// </summary>
	bool isInit = false;

	void Update ()
	{
		if (!isInit) {
			Init ();
		}

		SetArrow ();
		SetPageDots ();

		// On Android the hardware back key arrives as Escape. If the help is open it is closed;
		// otherwise the screen returns to Title.
		if (Input.GetKeyDown (KeyCode.Menu) || Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Home)) {
			if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading) {
				return;
			}

			if (SingletonCustom<HelpManager>.Instance.IsShowHelp ()) {
				SingletonCustom<HelpManager>.Instance.ClickBackButton ();
			} else {
				TitleButtonDown ();
			}
		}
	}

	void Init ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM ("Title", 0.9f, 0f);
		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM, true);

		mStageSelectPanel.SetActive (true);

		isInit = true;

		// From any other scene the screen opens the page that holds the selected stage: stage
		// index 25 gives page 25 / 12 = 2.
		if (SingletonMonoBehaviour<TransitionManager>.Instance.GetPrevSceneName () == "Title" || SingletonMonoBehaviour<TransitionManager>.Instance.GetPrevSceneName () == "StageSelect") {
			mScrollManagerStage.Move (PlayerPrefs.GetInt (SAVE_STAGE_SELECT_PAGE, 0));
		} else {
			mScrollManagerStage.Move (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo / 12);
		}

		// Because the flag is stored in PlayerPrefs, the help opens automatically only the first
		// time.
		if (PlayerPrefs.GetInt (SAVE_STAGE_SELECT_HELP_ISOPEN, 0) == 0) {
			SingletonCustom<HelpManager>.Instance.ShowHelp ();
			PlayerPrefs.SetInt (SAVE_STAGE_SELECT_HELP_ISOPEN, 1);
		}
	}

	void OnDisable ()
	{

		// Runs when the component is disabled, which includes scene unload, so the page kept is
		// the one last shown.
		PlayerPrefs.SetInt (SAVE_STAGE_SELECT_PAGE, mScrollManagerStage.GetNowAnchorNo ());
	}

	void SetArrow ()
	{
		if (mStageSelectPanel.activeSelf) {
			// Page 0 has no left arrow, and page 4, the last page, has no right arrow.
			if (mScrollManagerStage.GetNowAnchorNo () == 0) {
				if (mLeftArrowStage.gameObject.activeSelf) {
					mLeftArrowStage.gameObject.SetActive (false);
				}
			} else {
				mLeftArrowStage.gameObject.SetActive (true);
			}

			if (mScrollManagerStage.GetNowAnchorNo () == 4) {
				if (mRightArrowStage.gameObject.activeSelf) {
					mRightArrowStage.gameObject.SetActive (false);
				}
			} else {
				mRightArrowStage.gameObject.SetActive (true);
			}
		}
	}

	void SetPageDots ()
	{
		// Highlights the dot at the current anchor index; every other dot is set to black.
		for (int n = 0; n < this.pageDots.Length; n++) {
			if (n == mScrollManagerStage.GetNowAnchorNo ()) {
				this.pageDots [n].TextureName = "page_white_circle";
			} else {

				this.pageDots [n].TextureName = "page_black_circle";
			}
		}
	}

	void RightButtonDownStage ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("button");
		// Moves one anchor to the right; SetArrow hides this arrow on page 4.
		int targetAnchorNum = mScrollManagerStage.GetNowAnchorNo () + 1;
		mScrollManagerStage.ForcingMove (targetAnchorNum);
	}

	void LeftButtonDownStage ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("button");
		int targetAnchorNum = mScrollManagerStage.GetNowAnchorNo () - 1;
		mScrollManagerStage.ForcingMove (targetAnchorNum);
	}

	public void TitleButtonDown ()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
			return;
		
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel ("Title");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("enter");
		// Saved under Define.SAVE_SELECT_STAGE, a separate key from the SAVE_STAGE_SELECT_PAGE
		// value that OnDisable writes.
		int nowAnchorNum = mScrollManagerStage.GetNowAnchorNo ();
		PlayerPrefs.SetInt (Define.SAVE_SELECT_STAGE, nowAnchorNum);

	}

	public void SelectStage ()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
			return;

		// StageSelectButton stores GameManager.selectStageNo before it calls this method.
		SingletonMonoBehaviour<GameManager>.Instance.selectGameMode = SceneMain.GameMode.Stage;

		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel ("Main");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("enter");
	}

	public void HelpButtonDown ()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
			return;

		SingletonCustom<HelpManager>.Instance.ShowHelp ();
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("enter");
	}

	/// <summary>
	/// Marks every stage as unlocked, both in memory and in PlayerPrefs with a three-digit index
	/// suffix, and as released. It then unlocks all 40 poses and reloads StageSelect so the buttons
	/// run their checks again.
	/// </summary>
	public void DebugButtonDown ()
	{
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
			return;

		//開放
		for (int n = 0; n < SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage.Length; n++) {
			SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage [n] = true;
			PlayerPrefs.SetInt (Define.SAVE_STAGE_ISUNLOCK + n.ToString ("000"), 1);
			SingletonMonoBehaviour<GameManager>.Instance.SetStageRelease (n, true);
		}

		for (int n = 0; n < Define.POSE_SAITOU_NUM + Define.POSE_TAKASHI_NUM + Define.POSE_PAIR_NUM; n++) {
			SingletonMonoBehaviour<GameManager>.Instance.SetPoseUnlock (n, true);
		}

		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel ("StageSelect");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("enter");
	}
}
