/*
 * Answers pointer queries: finger or left-button state, whether the nearest collider under the
 * pointer belongs to a given object, and mouse movement this frame. LateUpdate saves the pointer
 * after all Update calls, so a delta read in Update spans one frame.
 */
using UnityEngine;

/// <summary>
/// タッチ（マウス）入力
/// </summary>
public class TouchManager : SingletonCustom<TouchManager> {
	private Vector3 prev_mouse_pos;

	/// <summary>
	/// _no 番目の指が触れているか（0番はマウス左ボタンも）
	/// </summary>
	public bool TouchFlg(int _no) {
		// Finger _no exists when more than _no touches are active, so _no 1 needs two fingers
		// down.
		if (Input.touchCount > _no) {
			return true;
		}
		return _no == 0 && Input.GetMouseButton(0);
	}

	/// <summary>
	/// タッチ位置から見えるコライダーがそのオブジェクトか
	/// </summary>
	public bool CheckHitObject(GameObject _obj) {
		Camera _camera = Camera.main != null ? Camera.main : Object.FindObjectOfType<Camera>();
		if (_camera == null || _obj == null) {
			return false;
		}
		RaycastHit _hit;
		// Only the nearest collider on the ray counts, so an object behind another one gives
		// false.
		if (Physics.Raycast(_camera.ScreenPointToRay(Input.mousePosition), out _hit, Mathf.Infinity)) {
			return _hit.collider.gameObject == _obj;
		}
		return false;
	}

	/// <summary>
	/// このフレームのマウス移動量
	/// </summary>
	public Vector3 GetMouseDeltaPos() {
		if (Input.GetMouseButtonDown(0)) {
			return Vector3.zero;	// 押した瞬間は移動なし（前回離した位置からの飛びを除く）
		}
		return Input.mousePosition - prev_mouse_pos;
	}

	void LateUpdate () {
		prev_mouse_pos = Input.mousePosition;
	}
}
