/*
 * Cycles tk2d sprite frames. Each list_anim_data entry names a sprite and how long it stays.
 * Update accumulates time, scaled through TimeManager when is_time_scale is set. When the current
 * entry's time is reached, it switches to the next entry, wrapping to the first.
 */
using UnityEngine;
using System.Collections.Generic;


//
//
//	2016/03/22
//	スプライトの切り替えによるアニメーション
//
//

public class SimpleSpriteSwitchAnim : MonoBehaviour {
	#region PublicField宣言
	[System.Serializable]
	public struct tag_AnimData{
		public string 		sprite_name;						// スプライト名
		public float		time;								// 時間
	}
	#endregion

	#region SerializeField宣言
	[SerializeField]
	tk2dSprite	sprite_target = null;							// 対象スプライト
	#endregion

	#region PublicField宣言
	public bool	is_time_scale = false;							// ゲーム内時間利用
	//====================アニメーションデータ====================
	public List< tag_AnimData >				list_anim_data;		// アニメーション用データリスト
	#endregion

	#region PrivateField宣言
	//====================アニメーション制御用====================
	float		anim_time = 0f;									// アニメーション経過時間
	int			anim_idx = 0;									// アニメーションのインデックス
	#endregion


	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		// Requires at least one entry; indexing an empty list throws here.
		sprite_target.SetSprite(list_anim_data[0].sprite_name);	// 初期スプライト名を設定
		anim_time =0f;											// 経過時間を初期化
		anim_idx = 0;											// インデックスを初期化
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		//====================アニメーション制御====================
		anim_time += is_time_scale ? TimeManager.DeltaTime : Time.deltaTime;	// 経過時間を増算

		if(anim_time >= list_anim_data[anim_idx].time){			// 経過時間が指定時間経過
			// Resetting to zero drops any overshoot, so frames run long. For example, a 0.1 s
			// entry with 0.03 s frames lasts 0.12 s.
			anim_time = 0f;										// 経過時間を初期化
			// Wraps around; with three entries, index 2 goes back to 0.
			anim_idx = (anim_idx + 1) % list_anim_data.Count;	// 次のインデックスをセット
			
			sprite_target.SetSprite(list_anim_data[anim_idx].sprite_name);	// 次のスプライトを設定
		}
	}


}
