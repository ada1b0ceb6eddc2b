using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// ネイティブ広告の表示枠
/// AdManager が内容を入れる
/// </summary>
public class NativeAdManager : MonoBehaviour {
	#region PublicField宣言
	public Text			mAdTitle;			// タイトル
	public Text			mAdDescription;		// 説明
	public RawImage		mAdTex;				// 画像
	#endregion

	private UnityAction		mClickListener;				// SDK広告のクリック
	private int				mHouseAdNo = -1;			// 自社広告の番号（-1:なし）
	private System.Action	mLoadCallBack;
	private bool			mIsLoading = false;

	public void SetAdClickEvent(UnityAction _listener) {
		mClickListener = _listener;
		mHouseAdNo = -1;
	}

	public void SetHouseAdClickListener(int _no) {
		mClickListener = null;
		mHouseAdNo = _no;
	}

	/// <summary>
	/// 広告押下
	/// </summary>
	public void OnClickAd() {
		if (mClickListener != null) {
			mClickListener();
		} else if (mHouseAdNo >= 0) {
			// The house ads' store links are not in the code.
			Debug.Log("house ad " + mHouseAdNo);
		}
	}

	/// <summary>
	/// 広告を出したままシーン読み込みを始める
	/// </summary>
	public void LoadStart(System.Action _callBack) {
		mLoadCallBack = _callBack;
		mIsLoading = true;
	}

	public bool IsLoading() {
		return mIsLoading;
	}

	/// <summary>
	/// 読み込み先へ進む
	/// </summary>
	public void AllowSceneActivation() {
		mIsLoading = false;
		System.Action _callBack = mLoadCallBack;
		mLoadCallBack = null;
		if (_callBack != null) {
			_callBack();
		}
	}

	public void Show(bool _show, string _scene, bool _isChallenge) {
		gameObject.SetActive(_show);
	}
}
