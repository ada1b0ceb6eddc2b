using UnityEngine;

//
//
//	2016/03/04
//	衝突判定を伝播させるスクリプト
//
//
//


public class SimpleCollisionPropagation : MonoBehaviour {
	#region PublicField宣言
	public GameObject	obj_target;									// 伝播先オブジェクト
	#endregion

	/// <summary>
	/// 子に対する衝突処理を呼び出す
	/// </summary>
	/// <param name="_collider">Collider.</param>
	void OnTriggerEnter(Collider _collider){
		if(obj_target != null){										// 伝播先オブジェクトがヌルチェック
			// SendMessage needs a receiver on the target; with none it raises an error unless told
			// not to.
			obj_target.SendMessage("OnTriggerEnter", _collider);	// 衝突処理を送る
		}
	}

	/// <summary>
	/// 子に対する衝突処理を呼び出す
	/// </summary>
	/// <param name="_collider">Collider.</param>
	void OnTriggerStay(Collider _collider){
		if(obj_target != null){										// 伝播先オブジェクトがヌルチェック
			obj_target.SendMessage("OnTriggerStay", _collider);		// 衝突処理を送る
		}
	}

}
