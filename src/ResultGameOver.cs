/*
 * Runs the game-over screen. On Start it shows an interstitial ad, chooses a pose sprite and a
 * random game-over sound from whether a combo partner is active and, if not, which character is
 * current, then slides five buttons in from off-screen and starts pulsing Retry once the slide
 * time has passed. Each click handler does nothing while TransitionManager is fading; otherwise it
 * plays the "enter" sound, then loads a scene or posts a share. Button enum values are used as
 * indexes into buttonList, so the inspector order of that array must follow the enum.
 */
using System;
using UnityEngine;

public class ResultGameOver : MonoBehaviourExtension
{
    [SerializeField]
    private CharacterManager character_manager;

    [HeaderAttribute("人物画像")][SerializeField]
	private tk2dSpriteController sp_char = null;

    [HeaderAttribute("GameOver")]
    [SerializeField]
    private GameObject sp_logo;

    private string sp_char_base_name = null;

    [HeaderAttribute("人物画像コレクションデータ")]
    [SerializeField]
    private ResultCharaData result_chara_data;

    [HeaderAttribute("ボタン群")]
    [SerializeField]
    private GameObject[] buttonList;
    /// <summary>
    /// Horizontal distance in local units that each button starts away from its placed position;
    /// not serialized, so the inspector cannot change it. Example: a button placed at x = -200 that
    /// slides in from the left starts at -1000.
    /// </summary>
    private float BUTTON_POS_OFFSET = 800;
    [HeaderAttribute("ボタン移動時間")]
    [SerializeField]
    private float BUTTON_MOVE_TIME = 0.75f;
    [HeaderAttribute("ボタン遅延時間")]
    [SerializeField]
    private float BUTTON_DELAY_TIME = 0.2f;

    // Button type.
    public enum Button
    {
        /// <summary>
        /// Implicit values run from StageSelect = 0 to Title = 4, so buttonList needs at least five
        /// entries in this order or the slides index the wrong object or go out of range.
        /// </summary>
        StageSelect,
        Retry,
        Twitter,
        LINE,
        Title
    }

    private void Start()
    {
        //インタースティシャル広告を表示
        AdManager.Instance.ShowInterstitial(1);

        // The combo check comes first, so when a partner is active the combo pose and sounds are
        // used whatever CurrentCharacter is.
        if (character_manager.char_anim_jumper.is_sub_char)
        {
            //人物コンボのポーズをimage領域に貼る
            result_chara_data.SetSprite(
                sp_char,
                ResultCharaData.CHAR_TYPE.GAMEOVER_COMBI, -1);

            //ゲームオーバーSE
            string[] gameover_se_combi =
            {
                "gameover_8",
                "gameover_9",
                "gameover_10"
            };
            // The int overload of Random.Range excludes its upper bound, so the index is 0 to
            // Length - 1 and every listed sound can be picked.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(gameover_se_combi[UnityEngine.Random.Range(0, gameover_se_combi.Length)]);
        }
        else
        {
            // A character value other than Saito or Takashi matches no case, so no sprite is set
            // and no sound plays.
            switch (character_manager.char_anim_jumper.CurrentCharacter)
            {
                case CharacterAnim.Character.Saito:

                    //人物のポーズをimage領域に貼る
                    result_chara_data.SetSprite(
                        sp_char,
                        ResultCharaData.CHAR_TYPE.GAMEOVER_SAITO, -1);
                    
                    //ゲームオーバーSE
                    string[] gameover_se_saito =
                    {
                        "gameover_2",
                        "gameover_3",
                        "gameover_4",
                        "gameover_5",
                        "gameover_7"
                    };
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(gameover_se_saito[UnityEngine.Random.Range(0, gameover_se_saito.Length)]);
                    break;

                case CharacterAnim.Character.Takashi:

                    //人物のポーズをimage領域に貼る
                    result_chara_data.SetSprite(
                        sp_char,
                        ResultCharaData.CHAR_TYPE.GAMEOVER_TAKASHI, -1);
                    
                    //ゲームオーバーSE被り防止
                    if (SingletonMonoBehaviour<AudioManager>.Instance.IsDuplicate)
                    {
                        // When IsDuplicate is set, the pool leaves out gameover_0.
                        string[] gameover_se_takashi_no_dup =
                        {
                            "gameover_1",
                            "gameover_6",
                        };
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(gameover_se_takashi_no_dup[UnityEngine.Random.Range(0, gameover_se_takashi_no_dup.Length)]);
                        // Clearing the flag here means the reduced pool is used for only one game
                        // over, until something else sets IsDuplicate again.
                        SingletonMonoBehaviour<AudioManager>.Instance.IsDuplicate = false;
                    }
                    else
                    {
                        // The full Takashi pool holds three sounds, so each is picked about one
                        // time in three.
                        string[] gameover_se_takashi =
                        {
                            "gameover_0",
                            "gameover_1",
                            "gameover_6",
                        };
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(gameover_se_takashi[UnityEngine.Random.Range(0, gameover_se_takashi.Length)]);
                    }
                    break;
            }
        }

        //左のボタン
        iTween.MoveFrom(
            buttonList[(int)Button.StageSelect], iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, buttonList[(int)Button.StageSelect].transform.localPosition.x - BUTTON_POS_OFFSET,
                iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble
                )
            );

        //右のボタン
        iTween.MoveFrom(
            buttonList[(int)Button.Retry], iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, buttonList[(int)Button.Retry].transform.localPosition.x + BUTTON_POS_OFFSET,
                iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble
                )
            );

        //左2つのボタン
        iTween.MoveFrom(
            buttonList[(int)Button.Twitter], iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, buttonList[(int)Button.Twitter].transform.localPosition.x - BUTTON_POS_OFFSET,
                iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
                iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME
                )
            );
        // With the default 0.2 s, LINE starts at 0.3 s, after Twitter at 0.2 s, so the two
        // left-hand rows arrive one after the other.
        iTween.MoveFrom(
            buttonList[(int)Button.LINE], iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, buttonList[(int)Button.LINE].transform.localPosition.x - BUTTON_POS_OFFSET,
                iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
                iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME + BUTTON_DELAY_TIME * 0.5f
                )
            );

        //右2つのボタン
        iTween.MoveFrom(
            buttonList[(int)Button.Title], iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, buttonList[(int)Button.Title].transform.localPosition.x + BUTTON_POS_OFFSET,
                iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackFeeble,
                iTween.PARAM_LIST.DELAY, BUTTON_DELAY_TIME
                )
            );

        //ボタン移動終了後、リトライを点滅させる。
        WaitAfterExec(BUTTON_MOVE_TIME, () =>
        {
            // Retry slides with no delay, so after BUTTON_MOVE_TIME its slide has ended before
            // scaling starts. The ping-pong loop swings its scale to 1.1 and back every 0.8 s and
            // keeps repeating.
            iTween.ScaleTo(
                buttonList[(int)Button.Retry],
                    iTween.Hash(
                        iTween.PARAM_LIST.X, 1.1f,
                        iTween.PARAM_LIST.Y, 1.1f,
                        iTween.PARAM_LIST.TIME, 0.8f,
                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
                        iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong
                        )
                );
        });
    }

    /// <summary>
    /// タイトルにシーン遷移
    /// </summary>
    public void OnClickTitle()
    {
        // Ignores clicks during a fade, so a second tap cannot start another scene load or play
        // the sound again.
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

        // The scene name is passed as a string, so it must match a scene name that
        // TransitionManager can load.
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");
    }

    /// <summary>
    /// リトライ
    /// </summary>
    public void OnClickRetry()
    {
        // Same fade guard as the other handlers. It keeps a retry from being queued on top of a
        // load that is already running.
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

        // Loading "Main" again starts a new play.
        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel(
            "Main");
    }

    /// <summary>
    /// ランキングボタン押下
    /// </summary>
    public void OnClickRanking()
    {
        // This handler only runs the fade guard and plays the confirm sound; it starts no load and
        // no share.
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
    }

    /// <summary>
    /// LINEに投稿
    /// </summary>
    public void OnClickLINE()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

        // The sound plays before the share call, so the player still hears it when LINE opens.
        PostShare.ToLINE();
    }

    /// <summary>
    /// Twitterに投稿
    /// </summary>
    public void OnClickTwitter()
    {
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

        // Same order as the LINE handler: guard, then sound, then PostShare.
        PostShare.ToTwitter();
    }

    /// <summary>
    /// ステージセレクトにシーン遷移
    /// </summary>
    public void OnClickStageSelect()
    {
        // Stops a StageSelect load from starting while another transition is fading.
        if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");

        SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel(
            "StageSelect");
    }
}
