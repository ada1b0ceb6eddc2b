using UnityEngine;

public class SimpleBillboard : MonoBehaviour {
	#region PublicField宣言
	public Camera	targetCamera;										// ターゲットカメラ
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		// Camera.main is looked up only here, so a camera swapped in after Start is not followed.
		if(targetCamera == null){									// ターゲットカメラがなければメインカメラをターゲットにする
			targetCamera = Camera.main;								// メインカメラ代入
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		// LookAt points the object's forward axis at the camera every frame, so the model must
		// face along its local forward.
		this.transform.LookAt (targetCamera.transform.position);	// ターゲットカメラに向く
	}

}
