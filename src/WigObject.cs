/*
 * Once is_move is set, moves the object by vec_move per second of game time and pulls the Y
 * velocity down by 14.7 per second, giving a falling arc. It uses TimeManager.DeltaTime, so it
 * freezes while game time is paused.
 */
using UnityEngine;

/// <summary>
/// 物理演算でウィッグを動かす
/// </summary>
public class WigObject : MonoBehaviourExtension {
	#region PublicField宣言
	public bool		is_move		= false;					// 移動開始
	public Vector3	vec_move	= Vector3.zero;				// 移動方向
	#endregion

	#region Define宣言
	readonly float DOWN_GRAVITY = 14.7f;					// 下降速度増加量(重力と同じ)
	#endregion


	void Update(){
		if(is_move){																// 移動開始判定
			transform.SetLocalPositionX(transform.localPosition.x + vec_move.x * TimeManager.DeltaTime);				// ｘ座標を加算
			transform.SetLocalPositionY(transform.localPosition.y + vec_move.y * TimeManager.DeltaTime);				// ｙ座標を加算
			transform.SetLocalPositionZ(transform.localPosition.z + vec_move.z * TimeManager.DeltaTime);				// ｚ座標を加算
			
			// Velocity changes after the move, so each step uses the previous frame's velocity.
			vec_move.y -= DOWN_GRAVITY * TimeManager.DeltaTime;									// 下降速度増加用
		}
	}
}
