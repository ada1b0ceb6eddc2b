using UnityEngine;
using System.Collections.Generic;

//
// ギミック管理
// 登録されたギミックを毎フレーム動かす（停止・一時停止・再開）
//

public class GimmickManager : SingletonMonoBehaviour<GimmickManager> {
	#region PublicField宣言
	public float			wind_horizontal;		// 水平風
	public float			wind_vertical;			// 垂直風
	public int				parabola_quad_num;		// 投射線の分割数
	#endregion

	private List<Gimmick.GimmickObject>	list_gimmick = new List<Gimmick.GimmickObject>();
	private bool			is_pause = false;

	public void Add(Gimmick.GimmickObject _gimmick) {
		if (!list_gimmick.Contains(_gimmick)) {
			list_gimmick.Add(_gimmick);
		}
	}

	public void Remove(Gimmick.GimmickObject _gimmick) {
		list_gimmick.Remove(_gimmick);
	}

	/// <summary>
	/// 登録と風をクリア
	/// </summary>
	public void Reset() {
		list_gimmick.Clear();
		wind_horizontal = 0f;
		wind_vertical = 0f;
		is_pause = false;
	}

	/// <summary>
	/// 全ギミックの移動を止める（再開しない）
	/// </summary>
	public void Stop() {
		foreach (var _gimmick in list_gimmick) {
			if (_gimmick != null) { _gimmick.Stop(); }
		}
	}

	public void Pause() {
		is_pause = true;
	}

	public void Resume() {
		is_pause = false;
	}

	void Update () {
		// Destroyed gimmicks (a released ring) drop out of the list.
		list_gimmick.RemoveAll(_gimmick => _gimmick == null);
		if (is_pause) {
			return;
		}
		// Game time: TimeManager.TimeScale 0 (a pose) or Time.timeScale 0 (pause menu) freezes them.
		float _delta = TimeManager.DeltaTime;
		foreach (var _gimmick in list_gimmick) {
			_gimmick.UpdateMove(_delta);
		}
	}
}
