using UnityEngine;

namespace Gimmick {
/// <summary>
/// 足場・リング・障害物などのギミック
/// GimmickManagerから動かされる
/// </summary>
public class GimmickObject : MonoBehaviour
{
	#region PublicField宣言
	public Type				type;				// ギミックタイプ
	public MoveType			type_move;			// 移動の方向
	public float			move_distance;		// 移動距離
	public float			move_time;			// 移動先到着時間
	#endregion

	private const float		SIN_HEIGHT		= 0.1f;		// 上下揺れの幅
	private const float		SIN_SPEED		= 2f;		// 上下揺れの速さ
	private const float		SPRING_TIME		= 0.4f;		// バネ演出時間
	private const float		RELEASE_TIME	= 0.4f;		// リング取得演出時間
	private const float		RELEASE_SCALE	= 1.6f;		// リング取得演出の拡大率

	private bool			is_stop			= false;
	private bool			is_sin			= false;
	private float			time_move		= 0f;
	private float			time_sin		= 0f;
	private Vector3			offset			= Vector3.zero;		// 開始位置からの移動量
	private float			time_spring		= -1f;
	private float			time_release	= -1f;
	private Vector3			scale_def;

	/// <summary>
	/// 宇宙ステージの足場：上下にゆらゆら
	/// </summary>
	public void SetSinMove() {
		is_sin = true;
	}

	public void Stop() {
		is_stop = true;
	}

	/// <summary>
	/// バネの伸び縮み演出
	/// </summary>
	public void SetSpring() {
		if (time_spring < 0f) {
			scale_def = transform.localScale;
		}
		time_spring = 0f;
	}

	/// <summary>
	/// リング取得演出：広がって消える
	/// </summary>
	public void SetRingRelease() {
		if (time_release >= 0f) {
			return;
		}
		scale_def = transform.localScale;
		time_release = 0f;
	}

	/// <summary>
	/// 移動（GimmickManagerからゲーム時間で呼ばれる）
	/// Only this frame's change is added, so iTween moves on the same object still apply.
	/// </summary>
	public void UpdateMove(float _delta) {
		if (is_stop) {
			return;
		}
		Vector3 _next = Vector3.zero;
		if (type_move != MoveType.None && move_time > 0f) {
			// move_time 秒で移動先へ、そして開始位置へ戻る（往復）
			time_move += _delta;
			_next = GetDirection() * move_distance * Mathf.SmoothStep(0f, 1f, Mathf.PingPong(time_move / move_time, 1f));
		}
		if (is_sin) {
			time_sin += _delta;
			_next.y += Mathf.Sin(time_sin * SIN_SPEED) * SIN_HEIGHT;
		}
		transform.localPosition += _next - offset;
		offset = _next;
	}

	Vector3 GetDirection() {
		switch (type_move) {
			case MoveType.Top:		return Vector3.up;
			case MoveType.Bottom:	return Vector3.down;
			case MoveType.Left:		return Vector3.left;
			case MoveType.Right:	return Vector3.right;
		}
		return Vector3.zero;
	}

	// Effects run in real frame time: the ring effect plays during the pose freeze.
	void Update () {
		if (time_spring >= 0f) {
			time_spring += Time.deltaTime;
			float _rate = Mathf.Clamp01(time_spring / SPRING_TIME);
			// 縮んでから伸びて、揺れながら元へ
			float _y = 1f + Mathf.Sin(_rate * Mathf.PI * 3f) * 0.3f * (1f - _rate);
			transform.localScale = new Vector3(scale_def.x, scale_def.y * _y, scale_def.z);
			if (_rate >= 1f) {
				transform.localScale = scale_def;
				time_spring = -1f;
			}
		}
		if (time_release >= 0f) {
			time_release += Time.deltaTime;
			float _rate = Mathf.Clamp01(time_release / RELEASE_TIME);
			transform.localScale = scale_def * Mathf.Lerp(1f, RELEASE_SCALE, _rate);
			if (_rate >= 1f) {
				Destroy(gameObject);
			}
		}
	}
}
}
