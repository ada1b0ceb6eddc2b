/*
 * Drives one stage button on the stage-select screen. At Start it takes its stage number from its
 * GameObject name, decides whether the stage is playable, and shows up to three stars from
 * GameManager.StageValuation. Stages open in groups of three: a group opens when at least two of
 * the previous group's three isUnlockStage entries are true, or when that single stage has been
 * released. Tapping an open button stores the zero-based stage index and calls
 * StageSelectScene.SelectStage. Tapping a locked one opens a dialog whose first button plays a
 * video ad, and finishing the ad releases the stage and reloads the scene.
 */
using UnityEngine;

public class StageSelectButton : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite buttonSprite;
	[SerializeField]
	private tk2dSprite[] numberSprite;

	private int stageNum;
	public ScrollManager mScrollManager;
	public StageSelectScene mStageSelectScene;

	[SerializeField]
	private tk2dSpriteController[] starSprite;
	[SerializeField]
	private tk2dSpriteController lockSprite;

	private bool isUnlock;
	// Use this for initialization
	void Start ()
	{
		// Names must be "ButtonStage" followed by a one-based number, so "ButtonStage7" gives
		// stageNum 7; any other suffix makes int.Parse throw.
		stageNum = int.Parse (gameObject.name.Substring ("ButtonStage".Length));


		// Rounds down to the first index of the stage's group: stage 7 gives (6 / 3) * 3 = 6, and
		// stages 1 to 3 give 0.
		int unlockStepNumber = (stageNum - 1) / 3;
		unlockStepNumber = unlockStepNumber * 3;

		//一番最初のステージは開放
		if (unlockStepNumber == 0) {
			isUnlock = true;
			ChangeColorButton (false);
		} else {
			//前の三つのステージのうち二つ以上がクリアされているか
			int unlockConditionNum = 0;
			// For group start 6 this checks indices 3, 4 and 5, which are stages 4 to 6.
			for (int n = (unlockStepNumber - 3); n < unlockStepNumber; n++) {
				if (SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage [n]) {
					unlockConditionNum++;
				}
			}

			//開放
			if (unlockConditionNum >= 2) {
				isUnlock = true;
				ChangeColorButton (false);
				lockSprite.gameObject.SetActive (false);
			} else {
				isUnlock = false;
				ChangeColorButton (true);
				lockSprite.gameObject.SetActive (true);
			}

			// Checked after the group rule so that a released stage stays open even when its group
			// is locked.
			if (SingletonMonoBehaviour<GameManager>.Instance.IsStageRelease (stageNum - 1)) {
				isUnlock = true;
				ChangeColorButton (false);
				lockSprite.gameObject.SetActive (false);
			}
		}

		for (int n = 0; n < 3; n++) {
			// A valuation of 2 shows stars 0 and 1 and hides star 2; any value of 3 or more shows
			// all three.
			if (SingletonMonoBehaviour<GameManager>.Instance.StageValuation [stageNum - 1] > n) {
				starSprite [n].gameObject.SetActive (true);
			} else {
				starSprite [n].gameObject.SetActive (false);
			}
		}
	}

	public void StageSelect(){
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading) {
			return;
		}

		// Treats the tap as the end of a drag and ignores it while scrolling or once the scroll
		// length passes 5.
		if (mScrollManager.GetScrollFlg () || mScrollManager.GetScrollLength () > 5f) {
			return;
		}

		if (isUnlock) {
			SingletonMonoBehaviour<GameManager>.Instance.selectStageNo = stageNum - 1;
			PlayerPrefs.SetInt (Define.SAVE_SELECT_STAGE_NO, SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
			mStageSelectScene.SelectStage ();
		} else {
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog ("動画を見て" + System.Environment.NewLine +
				"ステージ" + stageNum + "を" + System.Environment.NewLine + "解放しますか？",
				new GameObject[] { gameObject, null }, new string[] { "PlayVideoAd", "" },
				new string[] { "はい", "いいえ" });
		}

	}

	void PlayVideoAd ()
	{
		// The dialog's first button calls this method by name on this object.
		AdManager.Instance.PlayVideoAd(ReleaseStage);
	}

	void ReleaseStage ()
	{
		// Reloading StageSelect reruns Start on every button, so this one then shows as open.
		SingletonMonoBehaviour<GameManager>.Instance.SetStageRelease(stageNum - 1,true);

		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel ("StageSelect");
	}

	void ChangeColorButton(bool _lock){
		if (_lock) {
			buttonSprite.color = new Color (0.4f, 0.4f, 0.4f);
			for (int n = 0; n < numberSprite.Length; n++) {
				numberSprite[n].color = new Color (0.4f, 0.4f, 0.4f);
			}
		} else {
			buttonSprite.color = new Color (1f, 1f, 1f);
			for (int n = 0; n < numberSprite.Length; n++) {
				numberSprite[n].color = new Color (1f, 1f, 1f);
			}
		}
	}
}
