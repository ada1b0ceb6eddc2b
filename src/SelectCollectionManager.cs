/*
 * Places, rotates and colours the gallery character models. Once a held touch hits the hit object,
 * the horizontal drag rotates this parent until release and turns auto-rotation off; while
 * auto-rotation is on, the parent spins at a fixed rate. ChangeCharaType centres one model and
 * moves the other away, or places both for pair poses, and turns auto-rotation back on.
 * ChangeCharaMaterial swaps in the normal or lock material and switches the light.
 */
using UnityEngine;

public class SelectCollectionManager : MonoBehaviour {

    //=======================================================
    //Unity Inspecter表示用メンバ変数
    //=======================================================
    [SerializeField]
    private GameObject[] charaModel;

    /// <summary>
    /// Indexed by (int)CharaType for a single character and by 0 and 1 for the pair, so at least
    /// two entries are needed.
    /// </summary>
    [SerializeField]
    private SkinnedMeshRenderer[] charaModelMesh;


    [SerializeField]
    private GameObject hitCheckObj;

    /// <summary>
    /// Normal material for each character, indexed the same way as charaModelMesh.
    /// </summary>
    [SerializeField]
    private Material[] nomalMaterial;

    [SerializeField]
    private Material lockMaterial;

    [SerializeField]
    private GameObject lightObj;

    //=======================================================
    //メンバ変数
    //=======================================================

    private bool isTouch;

    private Vector3 eulerAngles;

    //回転が自動で動かすかどうか.
    private bool autoRotFlg;
    /// <summary>
    /// The numeric values double as indices: SAITOU is 0 and TAKASHI is 1 in charaModel,
    /// charaModelMesh and nomalMaterial; PAIR uses both models.
    /// </summary>
    public enum CharaType
    {
        SAITOU,
        TAKASHI,
        PAIR,
    }

    private CharaType selectCharaType;

    /// <summary>
    /// Pose index given with PAIR, or -1 otherwise; ChangeToStartPairPosition reads it.
    /// </summary>
    private int selectPoseNo;
	// Use this for initialization
    void Start()
    {
        selectCharaType = CharaType.SAITOU;
        autoRotFlg = true;

	}
	
	// Update is called once per frame
    void Update()
    {
        if (SingletonCustom<TouchManager>.Instance.TouchFlg(0))
        {

            // isTouch becomes true only when the touch hits the object, but it stays true for the
            // rest of that touch even off the object, until release.
            if (SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheckObj))
            {
                isTouch = true;
            }
        }
        else
        {
            isTouch = false;
        }

        if (isTouch)
        {
            eulerAngles.x = 0;
            // Negated horizontal drag becomes Y rotation in degrees: a delta x of 10 turns the
            // parent by -10 degrees.
            eulerAngles.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
            eulerAngles.z = 0;

            this.transform.Rotate(eulerAngles);

            // A touch keeps auto-rotation off until the next ChangeCharaType.
            autoRotFlg = false;
        }

        if (autoRotFlg)
        {

            // Scaled by deltaTime, so the spin rate doesn't depend on the frame rate.
            this.transform.Rotate(new Vector3(0, 9.424778f, 0) * Time.deltaTime);
        }

	}

    public void ChangeCharaType(CharaType _type ,int _no = -1)
    {
        selectCharaType = _type;
        selectPoseNo = _no;

        if (_type == CharaType.SAITOU ||
            _type == CharaType.TAKASHI)
        {
            for (int i = 0; i < charaModel.Length; i++)
            {
                // The selected model goes to y -226 and every other model to y 1000.
                if (i == (int)_type)
                {
                    charaModel[i].transform.SetLocalPosition(0, -226, 0);
                }
                else
                {
                    charaModel[i].transform.SetLocalPosition(0, 1000, 0);
                }
            }
        }
        else if (_type == CharaType.PAIR)
        {
            // Only pose numbers 36 to 39 have pair positions; any other number leaves both models
            // where they were.
            switch (_no)
            {
                case 36:
                    charaModel[0].transform.SetLocalPosition(-10, -226, 100);
                    charaModel[1].transform.SetLocalPosition(10, -226, 0);
                    break;
                case 37:
                    charaModel[0].transform.SetLocalPosition(105, -226, 129);
                    charaModel[1].transform.SetLocalPosition(-150, -226, 0);
                    break;
                case 38:
                    charaModel[0].transform.SetLocalPosition(160, -226, 50);
                    charaModel[1].transform.SetLocalPosition(-160, -226, 0);
                    break;
                case 39:
                    charaModel[0].transform.SetLocalPosition(100, -226, 0);
                    charaModel[1].transform.SetLocalPosition(-170, -226, 50);
                    break;
                default:
                    break;
            }
            
        }
        autoRotFlg = true;
    }

    public void ChangeCharaMaterial(bool _isUnlock)
    {
        // For a single character only its own mesh changes and the other keeps its material; for
        // PAIR both meshes change.
        if (selectCharaType == CharaType.SAITOU ||
            selectCharaType == CharaType.TAKASHI)
        {
            if (_isUnlock)
            {
                charaModelMesh[(int)selectCharaType].material = nomalMaterial[(int)selectCharaType];
            }
            else
            {
                charaModelMesh[(int)selectCharaType].material = lockMaterial;
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                if (_isUnlock)
                {
                    charaModelMesh[i].material = nomalMaterial[i];
                }
                else
                {
                    charaModelMesh[i].material = lockMaterial;
                }
            }
        }

        // The light follows the lock state and is off for a locked pose.
        lightObj.SetActive(_isUnlock);
    }

    /// <summary>
    /// 全キャラを返す.
    /// </summary>
    /// <returns></returns>
    public GameObject[] GetAllChara()
    {
        return charaModel;
    }

    /// <summary>
    /// タッチを行っているかを返す.
    /// </summary>
    /// <returns></returns>
    public bool IsTouchChara()
    {
        return isTouch;
    }

    /// <summary>
    /// 二人の時の初期位置の変更（戻るとき）.
    /// </summary>
    public void ChangeToStartPairPosition()
    {
        if (selectCharaType == CharaType.PAIR)
        {

            // Pose 36 returns to -100 and 100; any other pair pose returns to 120 and -120, with
            // the two models on the opposite sides.
            if (selectPoseNo == 36)
            {
                charaModel[0].transform.SetLocalPosition(-100, -226, 0);
                charaModel[1].transform.SetLocalPosition(100, -226, 0);
            }
            else
            {
                charaModel[0].transform.SetLocalPosition(120, -226, 0);
                charaModel[1].transform.SetLocalPosition(-120, -226, 0);
            }
        }
    }
}
