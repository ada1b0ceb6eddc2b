/*
 * Loops a swipe hint. The hand fades in while shrinking from 2x to 1x. At 0.61 s it slides 200
 * left and 150 down over one second. It fades out at 1.66 s, and at 2.1 s it returns to the
 * position saved in Start and repeats.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの指アニメーション
/// </summary>
public class TutorialHand : MonoBehaviourExtension {
	#region SerializeField宣言
	[SerializeField]
	tk2dSprite		sp_hand			= null;
	#endregion

	#region PrivateField宣言
	Vector3			pos_default;					// デフォルト座標
	#endregion

	void Moving () {
		sp_hand.color = new Color32(255,255,255,0);
		sp_hand.transform.SetLocalScale(2f, 2f, 2f);
		iTween.ColorTo(sp_hand.gameObject, Color.white, 0.3f);
		iTween.ScaleTo(sp_hand.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X,							1f, 
			iTween.PARAM_LIST.Y,							1f,
			iTween.PARAM_LIST.TIME,							0.4f,
			iTween.PARAM_LIST.EASE_TYPE,					iTween.EaseType.easeOutExpo
		));

		WaitAfterExec(0.61f, ()=>{
			iTween.MoveTo(sp_hand.gameObject, iTween.Hash(
				iTween.PARAM_LIST.X,						sp_hand.transform.localPosition.x - 200f, 
				iTween.PARAM_LIST.Y,						sp_hand.transform.localPosition.y - 150f,
				iTween.PARAM_LIST.TIME,						1.0f,
				iTween.PARAM_LIST.EASE_TYPE,				iTween.EaseType.linear,
				iTween.PARAM_LIST.IS_LOCAL,					true
			));
		});

		WaitAfterExec(1.66f, ()=>{
			iTween.ColorTo(sp_hand.gameObject, new Color32(255,255,255,0), 0.3f);
		});
		WaitAfterExec(2.1f, ()=>{
			// Restoring pos_default before calling Moving again makes each loop start from the
			// same spot instead of drifting further each time.
			sp_hand.transform.localPosition = pos_default;
			Moving();
		});

	}

	void Start(){
		pos_default = sp_hand.transform.localPosition;
		Moving();
	}

}
