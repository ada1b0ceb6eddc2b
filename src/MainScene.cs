/*
 * Runs one play session of the stage selected in GameManager. Start instantiates that stage's
 * prefab, applies its floor material and colour, and starts the countdown coroutine that sets
 * isStart. Until then Update does nothing; afterwards it reads touches, runs CheckGameClear once
 * isCheck is set, and toggles pause on Home, Escape or Menu. Clearing or losing sets isGameEnd,
 * which stops input and turns those keys into an ad call. Every scene change goes through
 * TransitionManager and then SceneChange, which resumes Pauser and clears its paused objects.
 */
using UnityEngine;
using System;
using System.Collections;
public class MainScene : MonoBehaviour {

	public Camera 		mTk2dCamera;
	public tk2dSprite	mStartDirectionNo;
	public tk2dSprite	mCameraFlashImage;
	public GameClear	mGameClear;
	public GameOver		mGameOver;

	public GameObject	gameSharePanel;
	public GameObject	gamePausePanel;
	public GameObject	gameclearPanel;
	public GameObject	gameoverPanel;
	public GameObject	stageAnchor;

	public Material[]	mFloorMat;
	public MeshRenderer	mFloorMesh;
	public Light		directionalLight;

	[Range(0,1)]
	public float		mPercent;

	public GameObject[] stagePrf;

	float touchDeltaPosMax;
	float touchDeltaTime;
	float mTouchTime;
	float mFirstTouchTime;
	int mTouchCount;
	bool isStart;
	bool isGameEnd;
	bool isCheck;
	bool isTimeCheck;
	bool isTimeOver;
	bool isPause;
	bool isPlaySE;
	bool isStartCheckTime;

	private Touch[] mTouchInfo = new Touch[2];

	void Start () {
		// Bobs the pause panel 10 units up and back endlessly. The target Y is read once here, so
		// it is the panel's starting Y plus 10.
		iTween.MoveTo (this.gamePausePanel, iTween.Hash ("y",
		                                                 this.gamePausePanel.transform.localPosition.y + 10,
		                                                 "looptype",
		                                                 iTween.LoopType.pingPong,
		                                                 "islocal",
		                                                 true,
		                                                 "time",
		                                                 1.0f,
		                                                 "easeType",
		                                                 iTween.EaseType.linear));
		StartCoroutine ("StartDirection");
		// stagePrf needs an entry for every stage number that can be selected.
		GameObject stageObj = Instantiate (stagePrf [GameManager.Instance.selectStageNo]);
		StageData data = stageObj.GetComponent<StageData> ();
		stageObj.transform.localPosition = Vector3.zero;

		int floorTypeNo = (int)data.floorType;
		// floorType is cast to an index that picks the material slot. The stage colour is written
		// to that material before it is put on the floor mesh.
		mFloorMat [floorTypeNo].color = data.GetFloorColor ();
		mFloorMesh.GetComponent<Renderer> ().material = mFloorMat [floorTypeNo];
		Pauser.Resume();
	}

	
	void Update () {
		if (!isStart)
			return;
		// After a clear or a game over, the back keys no longer pause; they show an ad instead.
		if (isGameEnd) {
			if (Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu)) {
				AdManager.Instance.ShowBead ();
				Debug.Log ("bead");
			}
			return;
		}
		// While the game is paused, these keys are ignored here; unpausing goes through Pause or
		// Resume.
		if (Pauser.isPause)
			return;
		InputTouch ();
		// Once InputTouch sets isCheck it stays set. From then on InputTouch returns immediately
		// and CheckGameClear runs every frame.
		if (isCheck) {
			CheckGameClear ();
		}

		if (Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu)) {
			Pause ();
		}
	}

	void InputTouch () {
		if (isCheck)
			return;
		
		foreach (Touch touch in Input.touches) {
			int fingerId = touch.fingerId;
			 
			// Only finger ids 0 and 1 fit mTouchInfo. The loop stops at the first higher id, so
			// any touches after it in the array are skipped too.
			if (fingerId >= 2)
				break;

			mTouchInfo [fingerId] = touch;
			int ownerButtonNo;
			if (touch.position.x > Screen.width / 2.0f) {
				ownerButtonNo = 0;
			} else {
				ownerButtonNo = 1;
			}

			// A touch in the top tenth ends the whole method for this frame, skipping the timing
			// and isCheck steps below. For example, with a screen height of 1920 this applies when
			// y is above 1728.
			if (touch.position.y > Screen.height * 0.9f) {
				return;
			}

			switch (touch.phase) {
			case TouchPhase.Began:
				touchDeltaPosMax = 0;	// 移動量初期化
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				touchDeltaTime = 0;
				break;
			}
		}
		// touchDeltaTime grows while any finger is down. An Ended or Canceled touch earlier in
		// this frame has already zeroed it.
		if (Input.touchCount >= 1) {
			touchDeltaTime += Time.deltaTime;
		}
		if (Input.touchCount <= 1) {
			isCheck = true;

		}
	}

	/// <summary>
	/// Counts down 3, 2, 1 at one-second steps, shifting the "1" sprite 30 units left and back.
	/// isStart is set when "Go" appears, so input is live while "Go" is still on screen. The sprite
	/// then fades out over 0.3 s and is hidden.
	/// </summary>
	IEnumerator StartDirection () {
		mStartDirectionNo.gameObject.SetActive(true);

		yield return new WaitForSeconds(1.0f);

		mStartDirectionNo.SetSprite("Count2");

		yield return new WaitForSeconds(1.0f);

		mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x - 30f);

		mStartDirectionNo.SetSprite("Count1");
		
		yield return new WaitForSeconds(1.0f);


		mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x + 30f);
		mStartDirectionNo.SetSprite("CountGo");
		mFirstTouchTime = Time.time;
		isStart = true;
		yield return new WaitForSeconds(1.0f);

		float fadeTimeCnt = 0f;
		float fadeTime = 0.3f;
		// At 60 fps each frame adds about 0.0167 s, so the fade takes about 18 frames.
		while(fadeTimeCnt < fadeTime){
			fadeTimeCnt += Time.deltaTime;
			float alpha = fadeTimeCnt/fadeTime;
			mStartDirectionNo.color = new Color(mStartDirectionNo.color.r,
			                                    mStartDirectionNo.color.g,
			                                    mStartDirectionNo.color.b,
			                                    1.0f - alpha);
			yield return 0;
		}

		mStartDirectionNo.gameObject.SetActive(false);

	}
	
	void CheckGameClear () {

	}
	
	/// <summary>
	/// Toggles pause. It does nothing before the countdown ends or after the game ends. isPause
	/// mirrors Pauser.isPause so that the screenshot flow can restore the panel.
	/// </summary>
	public void Pause () {
		if (isGameEnd)
			return;
		if (!isStart)
			return;
		if (Pauser.isPause) {
			Pauser.Resume();
			isPause = false;
			gamePausePanel.SetActive(false);
		} else {
			Pauser.Pause();
			isPause = true;
			gamePausePanel.SetActive(true);

		}
	}
	
	/// <summary>
	/// Resume also toggles, so calling it while not paused pauses the game.
	/// </summary>
	public void Resume () {
		Pause ();

	}

	public void Retry () {

		// Presses made while a fade is running are ignored.
		if(TransitionManager.Instance.isFading)	return;

		TransitionManager.Instance.LoadLevel ("Main");
		SceneChange ();
	}
	
	public void TitleButtonDown () {
		if (TransitionManager.Instance.isFading)
			return;
		TransitionManager.Instance.LoadLevel ("Title");
		SceneChange ();
	}
	public void MenuButtonDown () {
		if (TransitionManager.Instance.isFading)
			return;
		TransitionManager.Instance.LoadLevel ("StageSelect");
		SceneChange ();
	}
	public void NextButtonDown () {
		if(TransitionManager.Instance.isFading)	return;

		// After the last stage the player goes back to stage select.
		if (GameManager.Instance.selectStageNo >= Define.MAX_STAGE - 1) {
			TransitionManager.Instance.LoadLevel ("StageSelect");
		} else {
			GameManager.Instance.selectStageNo++;
			// The new stage number is saved to PlayerPrefs under SAVE_SELECT_STAGE_NO.
			PlayerPrefs.SetInt (Define.SAVE_SELECT_STAGE_NO, GameManager.Instance.selectStageNo);
			TransitionManager.Instance.LoadLevel ("Main", 0.5f);
		}
		SceneChange ();
	}
	
	void GameClear () {
		//カメラ動かす
		Vector3 moveVec = Camera.main.transform.forward;
		moveVec.z *= 6;
		moveVec.y *= 3;
		
		iTween.MoveTo(Camera.main.gameObject,moveVec+Camera.main.transform.position , 1.0f);

		// The key for the next stage gets a three-digit suffix; for example, stage 4 gives
		// SAVE_STAGE_ISUNLOCK + "005".
		string nextUnlockKey = Define.SAVE_STAGE_ISUNLOCK + (GameManager.Instance.selectStageNo + 1).ToString ("000");

		// This read must come before the write below: a first clear means the next stage's flag
		// was still 0.
		bool isFirstClear = PlayerPrefs.GetInt (nextUnlockKey, 0) == 0;
		bool checkMove = false;
		bool isCheckTime = false;
		PlayerPrefs.SetInt (nextUnlockKey, 1);
		int  checkNowReviewCount = PlayerPrefs.GetInt(Define.SAVE_REVIEW_COUNT, 0) + 1;
		PlayerPrefs.SetInt(Define.SAVE_REVIEW_COUNT, checkNowReviewCount);
		// The count is stored before it is checked. The review dialog then appears on the 5th
		// clear and on every 10th clear (10, 20, …).
		if(PlayerPrefs.GetInt(Define.SAVE_REVIEW_COUNT) == 5 
		   || PlayerPrefs.GetInt(Define.SAVE_REVIEW_COUNT) % 10 == 0){
			AdManager.Instance.ShowReviewDialog();
			
		}

		isGameEnd = true;
		Pauser.Pause ();

		mGameClear.StartDirection (isFirstClear, checkMove, isCheckTime);
		gameclearPanel.SetActive (true);
		AdManager.Instance.ShowInterstitial(1);
		// Marks the stage just cleared and the next one unlocked above; all MAX_STAGE flags are then
		// written back, so the save matches the memory copy.
		SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[SingletonMonoBehaviour<GameManager>.Instance.selectStageNo] = true;
		if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo + 1 < Define.MAX_STAGE) {
			SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[SingletonMonoBehaviour<GameManager>.Instance.selectStageNo + 1] = true;
		}
		// アンロック保存
		for(int i = 0; i != Define.MAX_STAGE; ++i){
			PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + i.ToString("000"), SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[i] == true ? 1 : 0);
		}

		AdManager.Instance.ShowNativeAd (1, true);

	}
	
	/// <summary>
	/// The isGameEnd guard ensures the game-over sequence starts only once, and never after a
	/// clear.
	/// </summary>
	public void StateGameOver () {
		if (isGameEnd)
			return;
		
		isGameEnd = true;
		
		StartCoroutine ("GameOverStart");
	}
	
	IEnumerator GameOverStart () {
		yield return new WaitForSeconds (1.0f);
		mGameOver.StartDirection ();
		gamePausePanel.SetActive (false);


		AdManager.Instance.ShowNativeAd (1, true);
	}
	
	void ScreenShotButtonDown () {
		if (!isStart)
			return;
		StartCoroutine ("CameraShot");

	}
	
	/// <summary>
	/// Hides the pause panel for the shot, pauses, and waits for four frame ends. It then flashes
	/// white: 0.2 s fade in, share panel shown, a 0.5 s hold, then a 0.8 s fade out.
	/// </summary>
	IEnumerator CameraShot () {
		if (isPause) {
			gamePausePanel.SetActive (false);
		} 
		Pauser.Pause ();
		
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();

		float cameraTimeCnt = 0f;
		float cameraFlashTime = 0.2f;
		float cameraFlashBackTime = 0.8f;

		mCameraFlashImage.color = new Color (1f, 1f, 1f, 0f);
		mCameraFlashImage.gameObject.SetActive (true);
		while (cameraTimeCnt < cameraFlashTime) {
			cameraTimeCnt += Time.deltaTime;
			float alpha = cameraTimeCnt / cameraFlashTime;
			mCameraFlashImage.color = new Color (1f, 1f, 1f, alpha);
			yield return 0;
		}
		gameSharePanel.SetActive (true);
		// The same counter is reused, counting down from 0.8 so alpha falls from 1 to 0.
		cameraTimeCnt = cameraFlashBackTime;
		yield return new WaitForSeconds (0.5f);
		while (cameraTimeCnt > 0f) {
			cameraTimeCnt -= Time.deltaTime;
			float alpha = cameraTimeCnt / cameraFlashBackTime;
			mCameraFlashImage.color = new Color (1f, 1f, 1f, alpha);
			yield return 0;
		}
		mCameraFlashImage.gameObject.SetActive (false);
	}

	/// <summary>
	/// Closing the share panel restores the state before the shot: the pause panel if the player
	/// had paused, otherwise play resumes.
	/// </summary>
	void NoButtonDown () {
		if (isPause) {
			gamePausePanel.SetActive (true);
		} else {
			Pauser.Resume ();
		}
		gameSharePanel.SetActive(false);
	}
	
	void YesButtonDown () {

	}
	void SceneChange () {
		
		Pauser.Resume ();
		Pauser.PauseObjClear ();
		AdManager.Instance.ShowNativeAd (1, false);
	}

	/// <summary>
	/// Same flow as NextButtonDown, but it loads Main without the 0.5 argument.
	/// </summary>
	void DebugNextStage () {
		if (TransitionManager.Instance.isFading)
			return;
		// ステージ番号によって遷移先を変える
		if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= Define.MAX_STAGE - 1) {
			TransitionManager.Instance.LoadLevel ("StageSelect");
		} else {
			SingletonMonoBehaviour<GameManager>.Instance.selectStageNo++;
			PlayerPrefs.SetInt (Define.SAVE_SELECT_STAGE_NO, SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
			TransitionManager.Instance.LoadLevel ("Main");
		}
		SceneChange ();


	}
}
