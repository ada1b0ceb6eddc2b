/*
 * Plays the clear screen. StartDirection shows the backdrop, plays the burst effect and scales the
 * clear text to 0.9. When that tween completes it calls StartFadeIn here. StartFadeIn makes the
 * buttons transparent, decides which of them are active, and tweens alpha from 0 to 1 through
 * ColorChange. ColorChange sets that alpha on every button in mButtonList.
 */
using UnityEngine;

public class GameClear : MonoBehaviour {

	public MainScene	mMainScene;
	int 				FIRST_CLEAR_POINT = 100;
	int					NOT_MOVE_CLEAR_POINT = 50;
	int					TIME_CLEAR_POINT = 50;

	public GameObject	textAnchor;
	public tk2dSprite	mClearText;

	public ParticleSystem mClearEffectLoop;
	public ParticleSystem mClearEffect;

	public GameObject	mClearTextPos;

	public GameObject backSprite;

	public tk2dSprite[] mButtonList = new tk2dSprite[3];
	public float		mClearTextMoveTime = 0.5f;
	public float		mButtonFadeTime = 0.5f;

	void Start () {
	
	}
	
	void Update () {
	}

	public void StartDirection (bool isFirst, bool isMove, bool isTime) {
		backSprite.SetActive (true);

		mClearEffect.Play();
		// The tween runs on the clear text's object, so oncompletetarget is needed to route the
		// StartFadeIn call back to this component.
		iTween.ScaleTo (mClearText.gameObject, iTween.Hash ("x",0.9f,"y",0.9f,
																	"time",mClearTextMoveTime,
																	"looptype",iTween.LoopType.none,
																	"islocal",true,
																	"oncomplete","StartFadeIn", 
																	"oncompletetarget", this.gameObject));
	}

	void StartFadeIn () {
		for (int i = 0; i < mButtonList.Length; i++) {
			// Buttons are made invisible before activation so that none of them appears at full
			// alpha before the fade starts.
			mButtonList[i].color = new Color (1f, 1f, 1f, 0f);
		}

		// Button 1 is hidden on the last of each group of three stages unless at least two of the
		// group's three entries are unlocked; it is always hidden on the last stage.
		for(int i = 0; i != mButtonList.Length; ++i){
			bool isShow = true;

			if(i == 1){
				// Example: stage 5 gives group start 3, so only stage 5 runs the check, on entries
				// 3 through 5.
				int checkStageNo = GameManager.Instance.selectStageNo / 3;
				// Integer division and then multiplying rounds down to a multiple of three. For
				// example, stage 7 gives 6; 6 + 2 is not 7, so the unlock check is skipped.
				checkStageNo = checkStageNo * 3;
				if(checkStageNo + 2 == GameManager.Instance.selectStageNo){
					int unlockCount = 0;
					 for(int j = checkStageNo; j < checkStageNo + 3; ++j){
							// isUnlockStage must have entries up to checkStageNo + 2.
							if(GameManager.Instance.isUnlockStage[j]){
								unlockCount++;
							}
					}
					if(unlockCount >= 2){
						isShow = true;
					}
					else{
						isShow = false;
					}
				}

				if(GameManager.Instance.selectStageNo == Define.MAX_STAGE - 1){
					mButtonList[i].gameObject.SetActive(false);
				}
				else{
					mButtonList[i].gameObject.SetActive(isShow);
				}
			}
			else{
				mButtonList[i].gameObject.SetActive(true);
			}
		}

		// Drives ColorChange on this object from 0 to 1. easeInOutBack overshoots, so alpha
		// briefly goes below 0 and above 1.
		iTween.ValueTo(this.gameObject,iTween.Hash("to",1f,
														"from",0f,
														"time",mButtonFadeTime,
														"looptype",iTween.LoopType.none,
														"islocal",true,
														"easeType", iTween.EaseType.easeInOutBack,
														"onupdate","ColorChange"));


		
		iTween.ValueTo(
				mClearText.gameObject, 
				iTween.Hash(
						iTween.PARAM_LIST.FROM, 	0f, 
						iTween.PARAM_LIST.TO, 		1f, 
						iTween.PARAM_LIST.TIME, 	mButtonFadeTime, 
						iTween.PARAM_LIST.CALL_UPDATE_METHOD ,	"ColorChange"))
				;
	}
	
	void ColorChange (float value) {
		for (int i = 0; i < mButtonList.Length; i++) {
			mButtonList[i].color = new Color (1f, 1f, 1f, value);
		}
	}

}
