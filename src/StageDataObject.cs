using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// ステージデータ格納用ScriptableObject
/// </summary>
public class StageDataObject : ScriptableObject {
	#region PublicField宣言
	//====================ギミックタグ====================
	[System.Serializable]
	public struct tag_GimmickData {
		public Vector3					pos;				// 座標
		public Quaternion				rot;				// 回転情報
		public Gimmick.Type				gimmick_type;		// ギミックタイプ
		public Gimmick.MoveType			move_type;			// 移動先のタイプ
		/// <summary>
		/// The meaning of this single float depends on move_type, going by the note beside it.
		/// </summary>
		public float					move_distance;		// 移動距離 移動先 移動開始座標
		public float					move_time;			// 移動先到着時間
		public Gimmick.Size				size;				// 大きさ
	}

	//====================リングタグ====================
	[System.Serializable]
	public struct tag_RingData {
		public Vector3					pos;				// 座標
		public Quaternion				rot;				// 回転情報
		public float					radius;				// 半径
		public Gimmick.Type				gimmick_type;		// ギミックタイプ
		public Gimmick.MoveType			move_type;			// 移動先のタイプ
		public float					move_distance;		// 移動距離
		public float					move_time;			// 移動先到着時間
		public Gimmick.Size				size;				// 大きさ
	}

	//====================足場タグ====================
	[System.Serializable]
	public struct tag_Scaffold{
		public Vector3					pos;				// 座標
		public Gimmick.Type				gimmick_type;		// ギミックタイプ
		public Gimmick.MoveType			move_type;			// 移動先のタイプ
		public float					move_distance;		// 移動距離
		public float					move_time;			// 移動先到着時間
		public Gimmick.Size				size;				// 大きさ
	}
	#endregion

	#region PublicField宣言
	public string						name_back_moedel;		// 背景モデル名

	/// <summary>
	/// Sets how many pieces the drawn throw line is split into; more pieces give a smoother curve.
	/// </summary>
	public int							parabola_quad_num;		// 投射線の分割数
	public float						wind_horizontal;		// 水平風
	public float						wind_vertical;			// 垂直風

	//====================カメラ====================
	public Vector3						pos_3d_camera;			// 3Dカメラ座標
	public Vector3						pos_3d_back_camera;		// 3Dカメラ座標
	public Vector3						pos_3d_ortho;			// 2Dカメラ座標

	//====================足場====================
	public tag_Scaffold					scaffold_start;			// 開始
	public tag_Scaffold					scaffold_end;			// 終端

	//====================リング情報====================
	public List<tag_RingData>		list_ring;					// リング情報リスト
	//====================ギミック情報====================
	public List<tag_GimmickData>	list_gimmick;				// ギミック情報リスト
	#endregion
	

	/// <summary>
	/// Lists start empty rather than null, so code reading them never meets a null list on a new
	/// asset.
	/// </summary>
	StageDataObject(){
		wind_horizontal = 0f;
		wind_vertical = 0f;
		list_ring	= new List<tag_RingData>();
		list_gimmick= new List<tag_GimmickData>();
	}
}
