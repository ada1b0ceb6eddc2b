using UnityEngine;

/// <summary>
/// 当たり判定
/// </summary>
public static class HitCheck {
	/// <summary>
	/// 球と球の当たり判定（中心 a,b 半径 ra,rb）
	/// </summary>
	public static bool IsHitCheckSphere(Vector3 _a, Vector3 _b, float _ra, float _rb) {
		float _r = _ra + _rb;
		return (_a - _b).sqrMagnitude <= _r * _r;
	}
}
