/*
 * Destroys its own GameObject wait_time seconds after Start, through WaitAfterExec.
 */
using UnityEngine;

/// <summary>
/// 指定秒後、消滅させる
/// 
/// </summary>
public class SimpleWaitDestroy : MonoBehaviourExtension {
	#region SerializeField宣言
	[SerializeField]
	[Header("秒数")]														// インスペクタープロパティ設定
	float		wait_time			= 0f;								// 待ち時間
	#endregion

	void Start(){
		WaitAfterExec(wait_time, () => Destroy(gameObject));			// 指定時間待つ
	}
}
