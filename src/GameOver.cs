/*
 * Shows the game-over screen. StartDirection enables the backdrop and starts three bounce drops to
 * fixed local Y positions: the title begins at once and takes 1.5 s; the buttons begin after 0.5 s
 * and 0.6 s and take 1 s each.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public GameObject mGameOverTitle;
	public GameObject mRetryButton;
	public GameObject mTitleButton;
	public GameObject backSprite;

	void Start () {
	
	}
	
	void Update () {
	}
	
	public void StartDirection () {
		iTween.MoveTo (mGameOverTitle, iTween.Hash ("y",387f,
															"time",1.5f,
															"delay",0f,
															"looptype",iTween.LoopType.none,
															"islocal",true,
															"easeType",iTween.EaseType.easeOutBounce));
		// Both buttons land at the same Y; the 0.1 s gap staggers them.
		iTween.MoveTo (mRetryButton, iTween.Hash ("y",-300f,
															"time",1.0f,
															"delay",0.5f,
															"looptype",iTween.LoopType.none,
															"islocal",true,
															"easeType",iTween.EaseType.easeOutBounce));
		iTween.MoveTo (mTitleButton, iTween.Hash ("y",-300f,
															"time",1.0f,
															"delay",0.6f,
															"looptype",iTween.LoopType.none,
															"islocal",true,
															"easeType",iTween.EaseType.easeOutBounce));
		backSprite.SetActive (true);
	}
}
