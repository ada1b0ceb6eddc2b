/*
 * Drives one gallery character's Animator between a start state and two pose slots, putting clips
 * into those slots through an AnimatorOverrideController. PlayAnim moves the Animator from the
 * start state into slot nextAnimNo, or from the playing slot into the other one, and overrides
 * that slot's clip with the requested pose. Update counts idle time while no touch is held. After
 * 3 seconds it returns to the start pose, restores the pair positions and the normal material, and
 * sets the scene's animation lock. InitPose, invoked shortly after a return to start, puts the
 * initial clips back into both slots.
 */
using UnityEngine;

public class CollectionCharacterAnim : MonoBehaviour {

    //=======================================================
    //Unity Inspecter表示用メンバ変数
    //=======================================================
    [SerializeField]
    private SelectCollectionManager selectCollectionManager;

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AnimationClip startPoseAnim;
    [SerializeField]
    private AnimationClip[] array_pose_anim;
    [SerializeField]
    private AnimationClip[] array_face_anim;

    [SerializeField]
    private AnimationClip[] initPoseAnim;

	//=======================================================
	//メンバ変数
	//=======================================================






    //ポーズ名保存用配列.
    private string[] poseName = new string[2];


    //次に流すアニメーション用の配列要素をポイントする変数.
    private int nextAnimNo = 0;

    /// <summary>
    /// Seconds without a pose change or touch while away from the start pose; at 3 the character
    /// goes back to the start pose.
    /// </summary>
    private float returnStartPoseCount;



    private bool isNowTouch;
    /// <summary>
    /// Last frame's touch state; a change from touching to not touching restarts the idle count.
    /// </summary>
    private bool isPrevTouch;

    private bool isStartPose = true;

    /// <summary>
    /// Pose index last passed to PlayAnim, or -1 after a return to start; a repeated index makes
    /// PlayAnim return early.
    /// </summary>
    private int nowPoseNo = -1;


	// Use this for initialization
    void Start()
    {
        // Keys used to find the two pose clips when overriding; PlayAnim and InitPose replace each
        // entry with the name of the clip they put in its place.
        poseName[0] = "clear";
        poseName[1] = "down";
	}
	
	// Update is called once per frame
    void Update()
    {
        // The idle count restarts when a touch is released, so the 3 seconds are measured from the
        // moment the finger lifts.
        isNowTouch = selectCollectionManager.IsTouchChara();

        if (!isNowTouch &&
            isPrevTouch)
        {
            returnStartPoseCount = 0;
        }

        isPrevTouch = isNowTouch;

        if (!isStartPose)
        {
            if (!isNowTouch)
            {
                returnStartPoseCount += Time.deltaTime;
                // For example, if no touch follows a pose, the character resets once the summed
                // deltaTime reaches 3 seconds, whatever the pose clip is doing.
                if (returnStartPoseCount >= 3)
                {
                    isStartPose = true;
                    returnStartPoseCount = 0;
                    // After any pose, nowPoseNo holds that pose's index, so -1 passes the early
                    // return; the true flag selects the return-to-start branch.
                    PlayAnim(-1,true);
                    selectCollectionManager.ChangeToStartPairPosition();

                    SingletonMonoBehaviour<CollectionScene>.Instance.ChangeCharaMaterial(true);

                    SingletonMonoBehaviour<CollectionScene>.Instance.SetPlayAnimationFlg(true);
                }
            }
        }

    }

    void OnDisable()
    {
        // Cancels a pending InitPose so it doesn't run after the component is disabled.
        CancelInvoke();

    }


    /// <summary>
    /// アニメ再生.
    /// </summary>
    public void PlayAnim(int _no,bool _isStart = false)
    {
        // Selecting the pose already shown does nothing, and the idle count is not restarted
        // either.
        if (nowPoseNo == _no)
        {
            return;
        }

        nowPoseNo = _no;

        if (_isStart)
        {
            // Keeps nowPoseNo at -1 on any return to start, so the next pose selection is never
            // skipped as a repeat.
            nowPoseNo = -1;
        }

        // Every call that gets past the repeat check restarts the idle countdown.
        returnStartPoseCount = 0;

		//アニメーター状態管理クラスのオーバーライド用オブジェクトを生成
		AnimatorOverrideController overrideController;
		
        //現在のアニメーションステータスを取得する.
        AnimatorStateInfo currentAnim = animator.GetCurrentAnimatorStateInfo(0);

        //スタート時のアニメだったら.
        if (currentAnim.IsName("start"))
        {
            //どっちのポーズを行うのか.
            if (nextAnimNo == 0)
            {
                // From the start state, the Animator enters the slot nextAnimNo points at;
                // nextAnimNo is not flipped here, so that same slot receives the clip override
                // below.
                animator.SetBool("go_pase_0", true);
            }
            else
            {
                animator.SetBool("go_pase_1", true);
            }
        }
        else //スタート時のアニメではない時.
        {
            //現在のアニメーションステータスを取得する.
			currentAnim = animator.GetCurrentAnimatorStateInfo(0);

            //現在のアニメがポーズの0番で次のアニメも0番の時.
            if (currentAnim.IsName("pase_0") && nextAnimNo == 0)
            {
                //次に流すアニメが0番のポーズから別のポーズの場合。
                if (!_isStart)
                {
                    //次に流すアニメを1番に。
                    animator.SetBool("go_pase_1", true);
                    // For example, choosing pose 5 while slot 0 plays sets this to 1, so pose 5's
                    // clip is written into poseName[1]'s slot below.
                    nextAnimNo = 1;
                }
                else
                {
                    // A return to start from slot 0 leaves nextAnimNo at 0, so the next pose
                    // chosen from the start state goes back into slot 0.
                    animator.SetBool("go_start",true);
                }

            }
            //現在のアニメがポーズの1番で次のアニメも1番の時.
            else if (animator.GetCurrentAnimatorStateInfo(0).IsName("pase_1") && nextAnimNo == 1)
            {
                //次に流すアニメが1番のポーズから別のポーズの場合。
                if (!_isStart)
                {
                    //次に流すアニメを0番に。
                    animator.SetBool("go_pase_0", true);
                    nextAnimNo = 0;
                }
                else
                {
                    animator.SetBool("go_start", true);
                }
                
            }
        }

		//アニメーター状態管理クラスのオーバーライド用オブジェクトを生成
		overrideController = new AnimatorOverrideController();

		//アニメーター状態管理クラスのインスタンスを上記で作ったクラスのランタイムコントローラーに代入
		overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
		//ここでオーバーする。
		//文字型配列 、ポーズ名の文字列を持った配列指定してポーズ名を参考。

        if(!_isStart)
        {
		    // Puts the requested pose into the slot chosen above; _no must be a valid index into
		    // array_pose_anim. A return to start overrides nothing here.
		    overrideController[poseName[nextAnimNo]] = array_pose_anim[_no];
        }
		

		//アニメーター状態管理クラスのインスタンスにオーバーライド用オブジェクトを上書き
		animator.runtimeAnimatorController = overrideController;

        if (!_isStart)
        {
            //次回再生用にポーズ名を保存.
            poseName[nextAnimNo] = array_pose_anim[_no].name;

            isStartPose = false;
        }
        else
        {
            isStartPose = true;
            // The voice button is hidden while the character is at the start pose.
            SingletonMonoBehaviour<CollectionScene>.Instance.SetActiveVoiceButton(false);
            // InitPose runs 0.4 seconds later and resets both slots to their initial clips.
            Invoke("InitPose", 0.4f);
        }
    }

    /// <summary>
    /// スタートポーズ時カウント初期化.
    /// </summary>
    public void InitStartPoseCount()
    {

        // The scene calls this on a pose selection and on voice playback, which pushes back the 3
        // second return to start.
        returnStartPoseCount = 0;
    }

    private void InitPose()
    {
        AnimatorOverrideController overrideController;
        overrideController = new AnimatorOverrideController();
        overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;

        // Slot i gets initPoseAnim[i] and poseName[i] takes that clip's name, so initPoseAnim
        // needs at least two entries.
        for (int i = 0; i < 2; i++)
		{
            overrideController[poseName[i]] = initPoseAnim[i];

            poseName[i] = initPoseAnim[i].name;   
		}

        animator.runtimeAnimatorController = overrideController;
    }
}
