/*
 * Fills a clamped InfiniteScroll with ranking rows fetched from the server. CallbackGetRank copies
 * names and scores into two parallel lists, fills the fixed my-rank row, sets mInitFlg and reruns
 * OnPostSetupItems to size the content and register the row callback. Until mInitFlg is set, setup
 * and row updates both return without acting; a failed request opens a retry dialog.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(InfiniteScroll))]
public class Ranking_ItemManager : UIBehaviour, IInfiniteScrollSetup 
{
	[SerializeField]
	ScrollRect scrollRect;
	
	// スコアデータ初期化フラグ
	private bool mInitFlg = false;

    // 本日かのフラグ
    private bool mToday;

    /// <summary>
    /// スクロールリスト
    /// </summary>
    [SerializeField, Header("スクロールリスト")]
    private InfiniteScroll mInfiniteScroll;

    /// <summary>
    /// 自分の順位用帯画像
    /// </summary>
    [SerializeField,Header("自分の順位用帯画像")]
    Sprite[] mMyRankBandTex;

    /// <summary>
    /// 自分のランク番号
    /// </summary>
    private int mMyRankNum;

    /// <summary>
    /// 自分のランクの場所
    /// </summary>
    [SerializeField,Header("自分の順位")]
    Ranking_Item mMyRank;

    /// <summary>
    /// スコアリスト
    /// </summary>
    List<int> mScoreList = new List<int>();

    /// <summary>
    /// 名前リスト
    /// </summary>
    List<string> mNameList = new List<string>();

	protected override void Awake () 
	{
        base.Awake();

		mInitFlg = false;
        // Clears the fixed my-rank row to rank 0, no name, score 0 and no band before any data
        // arrives.
        mMyRank.SetData(0,string.Empty,0,null);
	}

	/*
　	* サーバーから総合ランキングを取得する関数
　	*/
    public void RequestGetTotalRank()
    {
        SingletonCustom<NiftyNetwork>.Instance.CallGetTotalRank(true, CallbackGetRank);

    }
	
	/*
　	* サーバーから昨日・本日ランキングを取得する関数
　	*/
    public void RequestGetDayRank(bool _today = true)
    {
        // 本日かのフラグを代入、じゃなきゃリトライで昨日・本日区別付かない
        mToday = _today;

        SingletonCustom<NiftyNetwork>.Instance.CallGetDayRank(_today, true, CallbackGetRank);
    }

	/*
　	* サーバーからランキングをコールバックで取得
	* value (引数)：サーバー送信後返された値
　	*/
    public void CallbackGetRank(NiftyNetwork.ReturnGetRank value)
    {
        if (value.success)
        {
            Debug.Log("ランキングを受信しました");
        }
        else
        {
            Debug.Log("通信に失敗しました");
            // The network dialog is hidden before the retry dialog opens; yes calls RestartConnect
            // and no calls CancelConnect on this object.
            SingletonCustom<NiftyNetwork>.Instance.HideDialog();
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました" + System.Environment.NewLine + "再送信しますか?", new GameObject[] { gameObject, gameObject }, new string[] { "RestartConnect", "CancelConnect" }, new string[] {  "はい" ,"いいえ"});
            return;
        }

        mNameList.Clear();
        mScoreList.Clear();

        // ランキング順位テーブルに情報をセット
        for (int i = 0; i < value.count; i++)
        {

            // value.count drives the loop, so rankList must hold at least that many entries.
            mNameList.Add(value.rankList[i].userName);
            mScoreList.Add(value.rankList[i].score);
        }

        // 初期化フラグオン
        mInitFlg = true;

        // 自分の順位設定
        mMyRankNum = value.myRank.num;
        // A rank of -1 gives the unregistered label and a blank rank text; any other rank shows
        // the your-rank label.
        mMyRank.SetData(value.myRank.num, value.myRank.num == -1 ? "未登録" : "あなたの順位", value.myRank.score, null);

        // サーバーから取得した分終了したのでスクロールリストを有効化
		mInfiniteScroll.enabled = true;

		// ランキング文リセット
		OnPostSetupItems();

        // ダイアログ消去
        SingletonCustom<NiftyNetwork>.Instance.HideDialog();
    }

    /// <summary>
    /// 通信再接続
    /// </summary>
    void RestartConnect()
    {
        // 昨日か本日かでランキング取得方法を分ける
        if( SingletonMonoBehaviour<GameManager>.Instance.GetRankingType() == GameManager.RankingType.TOTAL )
        {
            RequestGetTotalRank(); 
        }
        else
        {
            // The else branch covers both day types, so mToday from the last RequestGetDayRank
            // picks today or yesterday.
            RequestGetDayRank(mToday);
        }
    }

    // 通信中断
    void CancelConnect()
    {
        // ランキング画面をフェードアウトし画面を遷移する
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");
    }

    // サーバーから情報取得後ランキングを表示
    public void OnPostSetupItems()
    {
		// The first call, from the InfiniteScroll setup, lands here before any data exists;
		// CallbackGetRank calls again after filling the lists, and each such call adds
		// OnUpdateItem as one more listener.
		if( mInitFlg == false )
		{
			return;
		}

		var infiniteScroll = GetComponent<InfiniteScroll>();
		infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

		scrollRect.movementType = ScrollRect.MovementType.Clamped;
		var rectTransform = GetComponent<RectTransform>();
		var size = rectTransform.sizeDelta;
		// Height is one row per entry, e.g. ItemScale 100 and 50 names give 5000.
		size.y = infiniteScroll.ItemScale * mNameList.Count;
		rectTransform.sizeDelta = size;
    }

    // オブジェクトが選択肢スクロールビューの表示範囲内に入った時に呼び出されたコールバック
    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
		if( mInitFlg == false )
		{
			return;
		}

		// Indexes past the received list, e.g. index 50 with 50 entries, hide the row.
		if( itemIndex < 0 || itemIndex >= mNameList.Count )
		{
			obj.SetActive(false);
			return;
		}

		// プレイヤー本人でなければ背景画像を出さない
		Ranking_Item item = obj.GetComponent<Ranking_Item>();
		// The displayed rank is index + 1; the band goes on the row whose index is mMyRankNum - 1,
		// e.g. rank 3 marks index 2, while -1 matches no row.
		item.SetData(itemIndex + 1, mNameList[itemIndex], mScoreList[itemIndex],  mMyRankNum - 1 == itemIndex ? mMyRankBandTex[0] : null);
		obj.SetActive(true);
    }
}
