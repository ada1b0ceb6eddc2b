/*
 * Pulses the object's scale between two sizes while it is enabled: each iTween ScaleTo calls the
 * other method on completion, which forms an endless up and down loop. OnEnable starts by growing
 * or shrinking according to isStartScaleUp, and OnDisable stops the tweens on the object, which
 * ends the loop.
 */
using UnityEngine;

public class ScalingScript : MonoBehaviour {

	//Unity Inspecter表示用メンバ変数
	//=======================================================

    //最大の大きさ
    [SerializeField]
    private float scaleUpValue = 1f;
    //最小の大きさ
    [SerializeField]
    private float scaleDownValue = 1f;

    //変化にかかる秒数
    [SerializeField]
    private float time = 1f;

    [SerializeField]
    private bool isStartScaleUp = true;

    void OnEnable()
    {
        if (isStartScaleUp)
        {
            OnCompleteCheckScaleUp();
        }
        else
        {
            OnCompleteCheckScaleDown();
        }
    }

    void OnDisable()
    {
        iTween.Stop(this.gameObject);
    }

    /// <summary>
    /// 大きくし、終わると小さくする処理へ.
    /// </summary>
    void OnCompleteCheckScaleUp()
    {
        // Only x and y are tweened, linearly over time seconds. With both sizes at their default
        // of 1, nothing visibly changes until they are set in the Inspector.
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "x", scaleUpValue,
            "y", scaleUpValue,
            "time", time,
            "easetype", iTween.EaseType.linear,

            "oncomplete", "OnCompleteCheckScaleDown",
            "oncompletetarget", this.gameObject

            ));
    }

    /// <summary>
    /// 小さくし、終わると大きくする処理へ.
    /// </summary>
    void OnCompleteCheckScaleDown()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "x", scaleDownValue,
            "y", scaleDownValue,
            "time", time,
            "easetype", iTween.EaseType.linear,

            "oncomplete", "OnCompleteCheckScaleUp",
            "oncompletetarget", this.gameObject
            ));
    }
}
