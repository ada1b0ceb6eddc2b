/*
 * Keeps game-wide progress and settings on a single persistent object and runs ranking score
 * submissions. Awake keeps only the singleton instance and fixes the frame rate. On the first
 * launch it also seeds PlayerPrefs with locked stages, zero valuations and zero points, and on
 * every launch it loads unlock flags and valuations into arrays. Stage release, pose unlock and
 * ranking settings are read and written straight through PlayerPrefs. A score send runs a server
 * connection and then, 0.1 s later, the rank send. A failure at either step opens a retry dialog
 * whose buttons call methods on this object by name, and the caller's success or failed delegate
 * ends the flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// PlayerPrefs keys for the ranking type, the player's ranking name, and the flag saying
    /// whether that name may be sent.
    /// </summary>
    private static readonly string PREF_RANKING_TYPE = "PREF_RANKING_TYPE";
    private static readonly string PREF_RANKING_NAME = "PREF_RANKING_NAME";
    private static readonly string RANKING_DEF_NAME = string.Empty;
    private static readonly string PREF_SETTING_RANKING_NAME = "PREF_SETTING_RANKING_NAME";

    public enum RankingType
    {
        TOTAL,
        TODAY,
        YESTERDAY
    }

    /// <summary>
    /// Callbacks that a caller of SendScoreRanking receives when a send ends; they take no
    /// arguments, so the caller learns only success or failure.
    /// </summary>
    public delegate void SuccessSendScoreDelegate();
    public delegate void FailedSendScoreDelegate();
    /// <summary>ステージ解禁されているか</summary>
    //true:解放 false:ロック中
    public bool[] isUnlockStage = new bool[Define.MAX_STAGE];
    public bool isFirst;//初めて起動したか
    //（機能拡張用）
    public bool isFirstHelpPanel;//初めてヘルプパネルを開いたか
    /// <summary>
    /// The length is fixed at Define.MAX_STAGE by this initializer; Awake loops over it to seed and
    /// load one saved valuation per stage.
    /// </summary>
    public int[] array_stage_valuation = new int[Define.MAX_STAGE];//ステージの評価を保存しておく
    /// <summary>
    /// Each get rereads PlayerPrefs and refreshes the backing field, and each set writes through,
    /// so callers always see the saved value.
    /// </summary>
    public int Point {
        get {
            point = PlayerPrefs.GetInt(Define.SAVE_POINT, 0);
            return point;
        }
        set {
            point = value;
            PlayerPrefs.SetInt(Define.SAVE_POINT, point);
        }
    }
    public int[] StageValuation {
        get { return array_stage_valuation; }
        set { array_stage_valuation = value; }
    }
    public int selectStageNo = 0;//選択したステージ番号
    public SceneMain.GameMode selectGameMode = SceneMain.GameMode.Stage;//選択したゲームモード（ストーリー or フリー）

    private int point;
    /// <summary>
    /// Name and score of the pending send, kept so SendScore and RetrySendScore can reuse them
    /// after the asynchronous server steps.
    /// </summary>
    private string tempName;
    private int tempScore;
    /// <summary>
    /// Guards CallbackSendRank so each attempt's result is handled once; SendScoreRanking clears it
    /// before every new attempt.
    /// </summary>
    private bool isScoreCallBack;//スコア送信成功コールバック用

    /// <summary>
    /// Kept across sends: SendScoreRanking replaces them only when non-null delegates are passed,
    /// so a retry that passes none still reaches the first caller's callbacks.
    /// </summary>
    private SuccessSendScoreDelegate successDelegateMethod;
    private FailedSendScoreDelegate failedDelegateMethod;

    void Awake()
    {
        // A second GameManager, for example from reloading the starting scene, destroys its own
        // object so only the first instance survives.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        //デバッグログ無効化
        Debug.logger.logEnabled = false;
        //垂直同期OFF
        QualitySettings.vSyncCount = 0;
        //フレームレートを60FPSで固定
        Application.targetFrameRate = 60;

        // Survives scene loads, so selectStageNo and selectGameMode set in one scene can be read
        // in the next.
        DontDestroyOnLoad(this.gameObject);
        isUnlockStage = new bool[Define.MAX_STAGE];

        //初回起動チェック
        if (PlayerPrefs.GetInt(Define.SAVE_ISFIRST, 0) == 0)
        {
            isFirst = true;
            //初回起動なら保存されている解除情報をクリアして解除状態保存
            for (int i = 0; i < Define.MAX_STAGE; i++)
            {
                isUnlockStage[i] = false;
            }
            for (int i = 0; i < Define.MAX_STAGE; i++)
            {
                // Keys take a three-digit suffix: stage 5 is saved under SAVE_STAGE_ISUNLOCK +
                // "005".
                PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + i.ToString("000"), isUnlockStage[i] ? 1 : 0);
            }
            //ステージ評価初期化
            for (int i = 0; i < array_stage_valuation.Length; i++)
            {
                PlayerPrefs.SetInt(Define.SAVE_STAGE_VALUATION + i.ToString("000"), 0);
            }
            Point = 0;
            PlayerPrefs.SetInt(Define.SAVE_ISFIRST, 1);
        }
        // Runs on every launch; a missing key reads as 0, so an unsaved stage loads as locked and
        // an unsaved valuation loads as 0.
        for (int i = 0; i < Define.MAX_STAGE; i++)
        {
            isUnlockStage[i] = PlayerPrefs.GetInt(Define.SAVE_STAGE_ISUNLOCK + i.ToString("000"), 0) == 1;
        }
        for (int i = 0; i < array_stage_valuation.Length; i++)
        {
            array_stage_valuation[i] = PlayerPrefs.GetInt(Define.SAVE_STAGE_VALUATION + i.ToString("000"), 0);
        }

        point = PlayerPrefs.GetInt(Define.SAVE_POINT, 0);
    }

    void Start ()
    {

    }

    //---------------------------------------------------------------------------------------
    //■　ポーズアンロック情報保存
    //---------------------------------------------------------------------------------------
    public void SetPoseUnlock(int _no, bool _value)
    {
        // The key is the prefix plus the number without padding, unlike the stage keys: pose 7
        // uses SAVE_POSE_ISUNLOCK + "7", and true is stored as 1.
        PlayerPrefs.SetInt(Define.SAVE_POSE_ISUNLOCK + _no, System.Convert.ToInt32(_value));
    }

    //---------------------------------------------------------------------------------------
    //■　ポーズアンロック情報取得
    //---------------------------------------------------------------------------------------
    public bool IsPoseUnlock(int _no)
    {
        // An unset pose reads 0 and returns false; any nonzero saved value returns true.
        return System.Convert.ToBoolean(PlayerPrefs.GetInt(Define.SAVE_POSE_ISUNLOCK + _no, 0));
    }

    //---------------------------------------------------------------------------------------
    //■　ステージ解放情報保存
    //---------------------------------------------------------------------------------------
    public void SetStageRelease(int _no, bool _value)
    {
        // Release flags are stored apart from isUnlockStage, under their own prefix with an
        // unpadded number.
        PlayerPrefs.SetInt(Define.SAVE_STAGE_RELEASE + _no, System.Convert.ToInt32(_value));
    }

    //---------------------------------------------------------------------------------------
    //■　ステージ解放情報取得
    //---------------------------------------------------------------------------------------
    public bool IsStageRelease(int _no)
    {
        return System.Convert.ToBoolean(PlayerPrefs.GetInt(Define.SAVE_STAGE_RELEASE + _no, 0));
    }

    //---------------------------------------------------------------------------------------
    //■　ステージを次へ進めるか
    //---------------------------------------------------------------------------------------
    public void ReleaseNextThreeStage()
    {
        // Stages come in rows of three; this is the position within the row, and each case below
        // walks back to the row's first stage. Example: selectStageNo 4 gives position 1, counts
        // unlocked stages among 3 to 5, and sets nextStageNo to 6.
        int selectRow = selectStageNo % 3;//selectStageNo(0~8)に対して列を変換(0~2)
        int clearCount = 0; //解放されているステージ数をカウントして次の行を解放するか確認するためのカウンタ変数
        int i = selectStageNo;
        int nextStageNo = 0;
        switch (selectRow)
        {
            case 0:
                for (int j = i; j < i + 3; j++)
                {
                    if (isUnlockStage[j]) { clearCount++; }
                }
                nextStageNo = i + 3;
                break;
            case 1:
                for (int j = i - 1; j < i + 2; j++)
                {
                    if (isUnlockStage[j]) { clearCount++; }
                }
                nextStageNo = i + 3 - 1;
                break;
            case 2:
                for (int j = i - 2; j < i + 1; j++)
                {
                    if (isUnlockStage[j]) { clearCount++; }
                }
                nextStageNo = i + 3 - 2;
                break;
        }

        // When at least two of the row's three stages are unlocked, the whole next row is
        // released; with stage 4 selected, this writes release flags for stages 6, 7 and 8.
        if (clearCount >= 2)
        {
            for (int j = nextStageNo; j < nextStageNo + 3; j++)
            {
                SetStageRelease(j, true);
            }
        }
    }

    /// <summary>
    /// スコア送信
    /// </summary>
    /// <param name="_name">任意の名前</param>
    /// <param name="_score">任意のスコア</param>
    /// <param name="_successCallback">送信成功時にコールバックされるメソッド</param>
    /// <param name="_failedCallback">送信失敗時にコールバックされるメソッド</param>
    public void SendScoreRanking(string _name, int _score, SuccessSendScoreDelegate _successCallback = null, FailedSendScoreDelegate _failedCallback = null)
    {
        tempName = _name;
        tempScore = _score;
        if (_successCallback != null)
        {
            successDelegateMethod = _successCallback;
        }
        if (_failedCallback != null)
        {
            failedDelegateMethod = _failedCallback;
        }
        // Cleared so that the first rank result of this attempt is handled.
        isScoreCallBack = false;
        // Starts the chain: StartCallServer, then CallbackServer, then SendScore after 0.1 s, then
        // CallbackSendRank.
        StartCallServer();
    }

    /// <summary>
    /// ランキングの種類を設定
    /// </summary>
    /// <param name="_type">ランキングの種類</param>
    public void SetRankingType(RankingType _type)
    {
        // Saved immediately; the enum is stored as its int value: TOTAL 0, TODAY 1, YESTERDAY 2.
        PlayerPrefs.SetInt(PREF_RANKING_TYPE, (int)_type);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// ランキングの種類を返す
    /// </summary>
    /// <returns>ランキングの種類</returns>
    public RankingType GetRankingType()
    {
        // Falls back to TOTAL when nothing is stored.
        return (RankingType)PlayerPrefs.GetInt(PREF_RANKING_TYPE, (int)RankingType.TOTAL);
    }

    /// <summary>
    /// Niftyのサーバ接続
    /// </summary>
    void StartCallServer()
    {
        // The result arrives asynchronously in CallbackServer.
        SingletonCustom<NiftyNetwork>.Instance.CallServer(false, CallbackServer);
    }

    /// <summary>
    /// 上記のサーバ接続のコールバック
    /// </summary>
    void CallbackServer(NiftyNetwork.ReturnServer value)
    {
        if (value.success)
        {
            Debug.Log("サーバーデータを受信しました");
        }
        else
        {
            Debug.Log("通信に失敗しました（データ受信）");
            // Buttons pair by index with the game objects and method names: the first label, yes,
            // calls StartCallServer to reconnect, and the second, no, calls CancelConnect.
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました" + System.Environment.NewLine + "再送信しますか？", new GameObject[] { gameObject, gameObject }, new string[] { "StartCallServer", "CancelConnect" }, new string[] { "はい", "いいえ" });
            return;
        }

        //リトライと同じように処理
        Invoke("SendScore", 0.1f);
    }

    /// <summary>
    /// 接続キャンセル時
    /// </summary>
    void CancelConnect()
    {
        StartCoroutine(_CancelConnect());
    }

    IEnumerator _CancelConnect()
    {
        // Reports failure to the caller first; the coroutine then waits until the dialog manager
        // reports no open dialog before it ends.
        if (failedDelegateMethod != null)
        {
            failedDelegateMethod();
        }
        while (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog())
        {
            yield return null;
        }
    }

    /// <summary>
    /// スコアを送信
    /// </summary>
    void SendScore()
    {
        // Sends the stored name and score; CallbackSendRank receives the result, and
        // NoScoreUpdateCallBack is passed as the second callback.
        SingletonCustom<NiftyNetwork>.Instance.CallSendRank(tempName, tempScore, true, CallbackSendRank, NoScoreUpdateCallBack);
    }

    /// <summary>
    /// スコア送信後呼ばれるコールバック
    /// </summary>
    void CallbackSendRank(NiftyNetwork.ReturnSendRank value)
    {
        //処理が2重実行されないように対策
        if (isScoreCallBack)
        {
            // The flag is set before handling, so a repeated callback for the same attempt returns
            // here; only SendScoreRanking clears it.
            return;
        }
        else
        {
            isScoreCallBack = true;
        }

        if (value.success)
        {
            if (successDelegateMethod != null)
            {
                successDelegateMethod();
            }
            Debug.Log("スコアを送信しました");
        }
        else
        {
            Debug.Log("通信に失敗しました（総合ランキング送信）");
            //リトライするか選択
            SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました" + System.Environment.NewLine + "再送信しますか?", new GameObject[] { gameObject, gameObject }, new string[] { "RetrySendScore", "CancelSendScore" }, new string[] { "はい", "いいえ" });
            SingletonCustom<NiftyNetwork>.Instance.HideDialog();
            return;
        }
    }

    /// <summary>
    /// スコア再送信（ダイアログの「はい」）
    /// </summary>
    void RetrySendScore()
    {
        // Passing no delegates keeps the ones stored by the first call, so the original caller
        // still gets the final outcome.
        SendScoreRanking(tempName, tempScore);
    }

    /// <summary>
    /// 低スコアで送信できない時のコールバック
    /// リザルト画面を出すための成功コールバックを呼び出し
    /// </summary>
    void NoScoreUpdateCallBack()
    {
        if (successDelegateMethod != null)
        {
            successDelegateMethod();
        }
    }

    /// <summary>
    /// スコア送信キャンセル時
    /// </summary>
    void CancelSendScore()
    {
        if (failedDelegateMethod != null)
        {
            failedDelegateMethod();
        }
    }

    /// <summary>
    /// ランキングに表示する名前を設定します
    /// </summary>
    /// <param name="_name">名前</param>
    /// <param name="_save">保存を行うか</param>
    public void SetRankingName(string _name, bool _save = true)
    {
        PlayerPrefs.SetString(PREF_RANKING_NAME, _name);
        // Without _save the value is set but not written out by this call.
        if (_save) PlayerPrefs.Save();
    }

    /// <summary>
    /// ランキングに表示する名前を取得する
    /// </summary>
    /// <returns>ランキングに表示する名前</returns>
    public string GetRankingName()
    {
        return PlayerPrefs.GetString(PREF_RANKING_NAME, RANKING_DEF_NAME);
    }

    /// <summary>
    /// 現在の名前が送信できる名前かどうかを設定する
    /// </summary>
    /// <param name="_flg">送信できる名前か</param>
    /// <param name="_save">保存を行うか</param>
    public void SetSettingRankingName(bool _flg, bool _save = true)
    {
        // Stored as 1 or 0; IsSettingRankingName treats only 1 as true, so an unset key reads as
        // false.
        PlayerPrefs.SetInt(PREF_SETTING_RANKING_NAME, _flg ? 1 : 0);
        if (_save) PlayerPrefs.Save();
    }

    /// <summary>
    /// 現在の名前が送信できる名前かどうかを返す
    /// </summary>
    /// <returns>送信できる名前かどうか</returns>
    public bool IsSettingRankingName()
    {
        return PlayerPrefs.GetInt(PREF_SETTING_RANKING_NAME, 0) == 1;
    }

}
