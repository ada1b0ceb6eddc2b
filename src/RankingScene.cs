/*
 * Drives the ranking screen. On its first Update it starts the title BGM, shows a bottom banner,
 * picks the logo texture from the stored ranking type and contacts the server. A successful reply
 * runs a version check and, 0.1 seconds later, asks the ranking table for the total, today or
 * yesterday list; a failure opens a retry dialog. Back keys and all buttons ignore input during a
 * fade, and the tab buttons store a new type and then reload this scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ランキング（EnergySaver）
/// </summary>
public class RankingScene : SingletonMonoBehaviour<RankingScene>
{
	// table
	[SerializeField]
	Ranking_ItemManager rankingItemManager;
    [SerializeField]
    tk2dSpriteController logoSprite;

	/// <summary>
	/// False until Init has run; Update uses it so that Init runs once, on the first frame.
	/// </summary>
	bool isInit = false;

	void Init()
	{
		// BGM再生
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Title", 0.9f);

		// バナー広告表示
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		// Set before the server call so that a later Update cannot start a second request while
		// the first is pending.
		isInit = true;

        // スプライト名変更
        switch (SingletonMonoBehaviour<GameManager>.Instance.GetRankingType())
        {
            // The type was stored by a tab button before the scene reloaded; a type outside these
            // three leaves the logo as it was.
            case GameManager.RankingType.TOTAL:
                logoSprite.TextureName = "text_total_ranking";
                break;
            case GameManager.RankingType.TODAY:
                logoSprite.TextureName = "text_today_ranking";
                break;
            case GameManager.RankingType.YESTERDAY:
                logoSprite.TextureName = "text_yesterday_ranking";
                break;

        }
        // サーバーと通信
        StartCallServer();
	}

	void Update()
	{
		if( isInit == false )
		{
			Init();
		}

		// Backキー (BackKeyと決定キーは同じ動作)
		if( Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) )
		{
			// フェード中なら無視
			if( SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true )
			{
				// Home, Escape and Menu presses during a fade are dropped, not queued.
				return;
			}

			// ReturnButtonDown checks the fade again on its own, so it behaves the same when wired
			// straight to a UI button.
			ReturnButtonDown();
		}
	}

	// 戻るボタン押されたら
	public void ReturnButtonDown()
	{
		// フェード中なら無視
		if( SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true )
		{
			return;
		}
	 	
	 	// ロード画面へ
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");
        // 効果音再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
	}

    //総合ボタン押されたら
    public void TotalRankingButtonDown()
    {
        // フェード中なら無視
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            // Returning before SetRankingType leaves the stored type unchanged, so a press during
            // a fade neither switches tabs nor starts a second load.
            return;
        }
        // 総合ボタンタイプを入力する
        SingletonMonoBehaviour<GameManager>.Instance.SetRankingType(GameManager.RankingType.TOTAL);
        // ロード画面へ
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Ranking");
        // 効果音再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
    }

    // 本日ボタン押されたら
    public void TodayRankingButtonDown()
    {
        // フェード中なら無視
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }
        // 本日ボタンタイプを入力する
        SingletonMonoBehaviour<GameManager>.Instance.SetRankingType(GameManager.RankingType.TODAY);
        // ロード画面へ
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Ranking");
        // 効果音再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
    }

    // 昨日ボタン押されたら
    public void YesterdayRankingButtonDown()
    {
        // フェード中なら無視
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading == true)
        {
            return;
        }
        // 昨日ボタンタイプを入力する
        SingletonMonoBehaviour<GameManager>.Instance.SetRankingType(GameManager.RankingType.YESTERDAY);
        // ロード画面へ
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Ranking");
        // 効果音再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
    }

    // プライバシーポリシーボタン押されたら
    public void PrivacyPolicyButtonDown()
    {
        // 効果音再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

        // WEBサイトを開く
        Application.OpenURL("https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html");
    }

    /*
	　* サーバーからデータを取得する関数
　	*/
    private void StartCallServer()
    {
        // The result arrives in CallbackServer; the retry button of its failure dialog calls this
        // method again by name.
        SingletonCustom<NiftyNetwork>.Instance.CallServer(false, CallbackServer);
    }
    /*
	　* サーバーからデータをコールバックで取得       * value (引数)：サーバー送信後返された値
　	*/
    void CallbackServer(NiftyNetwork.ReturnServer value)
    {
        if (value.success)
        {
            Debug.Log("サーバーデータを受信しました");
        }
        else
        {
            Debug.Log("通信に失敗しました");
            // Button labels and method names are listed in the same order: yes calls
            // StartCallServer again and no calls CancelConnect, both on this object.
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました" + System.Environment.NewLine + "再送信しますか？", new GameObject[] { gameObject, gameObject }, new string[] { "StartCallServer", "CancelConnect" }, new string[] { "はい", "いいえ" });
            // Returning here skips both the version check and the ranking request until a retry
            // succeeds.
            return;
        }

        // アプリバージョンチェック
        CheckAppUpdate();

        // ダイアログ消去後にランキングを読み込み
        Invoke("RequestRanking", 0.1f);
    }

    void CancelConnect()
    {
        StartCoroutine(_CancelConnect());
    }

    /// <summary>
    /// Polls one frame at a time until Tk2dDialogManager reports no open dialog, then ends with no
    /// further action, so the scene stays without a ranking.
    /// </summary>
    IEnumerator _CancelConnect()
    {
        while (true)
        {
            // ダイアログがまだ開いている時はまたずっと待つ
            if (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog())
            {
                yield return null;

                if (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog())
                {
                    continue;
                }
            }
            break;
        }


    }

    // サーバーからデータ取得後ランキングを読み込み
    void RequestRanking()
    {
        // Reached through Invoke from CallbackServer; TODAY asks for the day ranking with true,
        // YESTERDAY with false, and any other type requests nothing.
        if (SingletonMonoBehaviour<GameManager>.Instance.GetRankingType() == GameManager.RankingType.TOTAL)
        {
            // 総合
            rankingItemManager.RequestGetTotalRank();
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance.GetRankingType() == GameManager.RankingType.TODAY)
        {
            // 本日
            rankingItemManager.RequestGetDayRank(true);
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance.GetRankingType() == GameManager.RankingType.YESTERDAY)
        {
            // 昨日
            rankingItemManager.RequestGetDayRank(false);
        }
    }

    /*
	　* アプリのアップデートがあるか確認する関数
　	*/
    private bool CheckAppUpdate()
    {
        // 新しいアプリバージョンがある判定
        if (SingletonCustom<NiftyNetwork>.Instance.returnServer.android > Define.APP_VERSION_NO_ANDROID)
        {
            // A server Android version number greater than the built-in one means a newer release
            // exists, e.g. 12 against 11.
            RequestAppUpdate();
            return true;
        }

        // CallbackServer ignores this result and requests the ranking either way.
        return false;
    }

    /// <summary>
    /// 新しいアップデート情報をダイアログで表示する
    /// </summary>
    void RequestAppUpdate()
    {
        // The single button of this dialog calls AppUpdate on this object by name.
        SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("新しいアプリの" + System.Environment.NewLine + "バージョンがあります" + System.Environment.NewLine + "アップデートを" + System.Environment.NewLine + "お願いします", gameObject, "AppUpdate");
    }

    void AppUpdate()
    {

    }
}
