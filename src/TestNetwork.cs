/*
 * Test screen for ranking calls made through a network singleton. Start shows the stored creator
 * ID. Update quits on Escape and, each frame, shows a stamina count from PlayerPrefs and the clock
 * the network object reports. SendRank and GetRank set a status text and pass callbacks that
 * report success or failure. The Click wrappers skip the request while GetAccessFlg is true, and
 * the rank callback also logs each returned entry and the player's own rank.
 */
using UnityEngine;

public class TestNetwork : MonoBehaviour {
	//=======================================================
	//定数宣言
	//=======================================================
	
	//=======================================================
	//Unity Inspecter表示用メンバ変数
	//=======================================================
    [SerializeField]
    private TextMesh stateText;

    [SerializeField]
    private TestData[] stageData;

    [SerializeField]
    private TestData otherStageData;

    [SerializeField]
    private bool ClearFlg;
    [SerializeField]
    private bool RecommendFlg;
	
	//=======================================================
	//メンバ変数
	//=======================================================

    [SerializeField]
    private TextMesh staminaText;

    [SerializeField]
    private TextMesh waitText;

    [SerializeField]
    private TextMesh clockText;

    private float intervalTime;

    [SerializeField]
    private string ChooseStageId = "";
    [SerializeField]
    private int PlayNum = 1;

    [SerializeField]
    private TextMesh idText;

    /// <summary>
    /// Stamina is read from this PlayerPrefs key; a key that isn't set shows x0.
    /// </summary>
    private string DEFINE_STAMINA = "DEFINE_STAMINA_TEST3";
    private int STAMINA_MAX = 5;
	//=======================================================
	//関数
	//=======================================================
	//-------------------------------------------------------
	///初期化処理
	//-------------------------------------------------------
	void Start () {
        idText.text = PlayerPrefs.GetString(NiftyNetwork.DEFINE_CREATOR_ID);
	}
	
	//-------------------------------------------------------
	///更新
	//-------------------------------------------------------
	void Update () {
        // GetKey, unlike GetKeyDown, quits on any frame the key is held.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
        

        staminaText.text = "x" + PlayerPrefs.GetInt(DEFINE_STAMINA);
        // Shows the network object's clock as hours, minutes and seconds with Japanese unit
        // suffixes.
        clockText.text = SingletonCustom<NiftyNetwork>.Instance.GetClock().Hour+"時" +
                         SingletonCustom<NiftyNetwork>.Instance.GetClock().Minute + "分" +
                         SingletonCustom<NiftyNetwork>.Instance.GetClock().Second + "秒";
        
	}

    private void ClickSendRank()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        SendRank();
    }

    private void ClickGetRank()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        GetRank();
    }

    public void SendRank()
    {
        stateText.text = "ランクを送信中...";
        // Sends a fixed name and score with flag true; the result arrives later through
        // CallbackSendRank, which replaces the status text.
        SingletonCustom<NiftyNetwork>.Instance.CallSendTotalRank("たまごやき", 452, true, new NiftyNetwork.CompleteSendRank(CallbackSendRank));
    }

    public void GetRank()
    {
        stateText.text = "ランクを受信中..";
        // The list arrives later through CallbackGetRank, which sets the status and logs the
        // entries.
        SingletonCustom<NiftyNetwork>.Instance.CallGetTotalRank(true, new NiftyNetwork.CompleteGetRank(CallbackGetRank));
    }

    //-------------------------------------------------------
    ///スコア送信後の処理
    ///返ってきた戻り値から成功したのかどうかを判定
    //-------------------------------------------------------
    public void CallbackSendRank(NiftyNetwork.ReturnSendRank value)
    {
        if (value.success == true)
        {
            stateText.text = "ランクを送信しました";

        }
        else
        {
            stateText.text = "通信に失敗しました";
            return;
        }


    }

    /// <summary>
    /// Reports a time request's outcome with the same status texts as the rank send.
    /// </summary>
    public void CallbackRetryTime(NiftyNetwork.ReturnTime value)
    {
        if (value.success == true)
        {
            stateText.text = "ランクを送信しました";

        }
        else
        {
            stateText.text = "通信に失敗しました";
            return;
        }
    }

    public void CallbackGetRank(NiftyNetwork.ReturnGetRank value)
    {
        if (value.success == true)
        {
            stateText.text = "ランクを受信しました";
        }
        else
        {
            stateText.text = "通信に失敗しました";
            return;
        }
        // value.count bounds the loop, so rankList must hold at least count entries; each entry is
        // logged as rank, name and score, for example "1. name 452".
        for (int i = 0; i < value.count; i++)
        {
            int rankNum = value.rankList[i].num;
            string userName = value.rankList[i].userName;
            int score = value.rankList[i].score;

            Debug.Log(rankNum + ". " + userName + " " + score);
        }

        // myRank is read on every success, so it has to be set whenever success is true.
        Debug.Log("MyRank;" + value.myRank.num);
        Debug.Log("MyRank;" + value.myRank.userName);
        Debug.Log("MyRank;" + value.myRank.score);
    }

    public void CallbackServer(NiftyNetwork.ReturnServer value)
    {

        if (value.success == true)
        {
            stateText.text = "サーバーデータを受信しました";
        }
        else
        {
            stateText.text = "通信に失敗しました";
            return;
        }

        // Logs every field of the server reply on one line.
        Debug.Log("android:" + value.android + "iOS" + value.ios + "message:" + value.message + " state:"
            + value.state + "maxRanking" + value.maxRanking);
    }

}
