/*
 * Animates a dialog in and out. Start scales the window up from zero and fades the backdrop from
 * clear to mBackColorAlpha, both with the open easing. CloseButton runs the reverse with the close
 * easing. Both fades pass the tweened alpha to BackColorChange on each update. The shrink tween
 * then calls TweenEnd on this object, which destroys it. Opening and closing share the same
 * duration, mTime.
 */
using UnityEngine;

public class DialogWindow : MonoBehaviour {

	public GameObject mDialogWindow;				// ダイアログ本体
	public tk2dSprite mBackFade;					// 背面フェード

	[Tooltip("ダイアログが開くときのEaseType")]
	[SerializeField]
	private iTween.EaseType mOpenEaseType;			// ダイアログが開くときのイージング

	[Tooltip("ダイアログが閉じるときのEaseType")]
	[SerializeField]
	private iTween.EaseType mCloseEaseType;			// ダイアログが閉じるときのイージング

	[Tooltip("ダイアログの開閉の時間")]
	[SerializeField]
	private float mTime;							// 開閉の時間

	[Range(0f,1f)]
	[SerializeField]
	private float mBackColorAlpha;					// 後ろのフェードの不透明度


	// Use this for initialization
	void Start () {
		mBackFade.color = Color.clear;										// 後ろのフェードを透明にしておく
		// Z is left at 1 because both ScaleTo calls tween only X and Y.
		mDialogWindow.transform.localScale = new Vector3(0f, 0f, 1f);		// ダイアログのサイズを縦も横も0にしておく

		// ダイアログを大きくしていく
		iTween.ScaleTo(
				mDialogWindow, 
				iTween.Hash(
						iTween.PARAM_LIST.TIME, 	mTime, 
						iTween.PARAM_LIST.X, 		1f, 
						iTween.PARAM_LIST.Y, 		1f, 
						iTween.PARAM_LIST.EASE_TYPE, mOpenEaseType));

		// 黒いフェードの色を変更していく
		iTween.ValueTo(
				this.gameObject, 
				iTween.Hash(
						iTween.PARAM_LIST.TIME,					mTime, 
						iTween.PARAM_LIST.CALL_UPDATE_METHOD, 	"BackColorChange", 
						iTween.PARAM_LIST.FROM, 				0f, 
						iTween.PARAM_LIST.TO, 					mBackColorAlpha, 
						iTween.PARAM_LIST.EASE_TYPE, 			mOpenEaseType
				)
		);
	}


	// クローズボタンが押されたら小さくしていく
	void CloseButton () {
		// ダイアログを消す
		iTween.ScaleTo(
				mDialogWindow, 
				iTween.Hash(
						iTween.PARAM_LIST.TIME, 		mTime, 
						iTween.PARAM_LIST.X, 			0f, 
						iTween.PARAM_LIST.Y, 			0f, 
						iTween.PARAM_LIST.CALL_END_METHOD, "TweenEnd",
						iTween.PARAM_LIST.EASE_TYPE, 	mCloseEaseType,
						"oncompletetarget", this.gameObject));

		// 黒いフェードを消す
		iTween.ValueTo(this.gameObject, 
				iTween.Hash(
						iTween.PARAM_LIST.TIME, 					mTime, 
						iTween.PARAM_LIST.CALL_UPDATE_METHOD, 		"BackColorChange", 
						iTween.PARAM_LIST.FROM, 					mBackColorAlpha, 
						iTween.PARAM_LIST.EASE_TYPE, 				mCloseEaseType, 
						iTween.PARAM_LIST.TO, 						0f
				)
		);
	}

	// 黒いフェードの色を変えていく関数
	void BackColorChange (float _value) {
		// Only alpha changes; the colour channels stay white on every update.
		mBackFade.color = new Color(1f, 1f, 1f, _value);
	}

	// ダイアログを閉じるときに呼び出される関数
	void TweenEnd () {
		// Destroys the whole dialog object. The shrink tween runs on mDialogWindow, so it needs
		// oncompletetarget to reach this method.
		Destroy(this.gameObject);
	}
}
