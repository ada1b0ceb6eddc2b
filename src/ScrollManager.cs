/*
 * Pages content by moving its own local x, with page n at base_x - n*page_width. base_x is taken
 * from the first position, on the first call of any kind. Move jumps to a page, while ForcingMove
 * starts an animation that Update eases over move_time. Update also follows a mouse drag: on
 * release, a horizontal drag of at least flick_length pixels turns one page, with a leftward drag
 * going forward. Page numbers are clamped to 0..anchor_num-1.
 */
using UnityEngine;

/// <summary>
/// ページ送りのフリックスクロール
/// 自身の localPosition.x をページ幅ごとに動かす
/// </summary>
public class ScrollManager : MonoBehaviour {
	#region SerializeField宣言
	[SerializeField] float	page_width		= 10f;		// 1ページの幅（ローカル座標）
	[SerializeField] int	anchor_num		= 5;		// ページ数
	[SerializeField] float	move_time		= 0.3f;		// ページ移動の秒数
	[SerializeField] float	flick_length	= 50f;		// ページをめくるドラッグ量（画面ピクセル）
	[SerializeField] float	flick_top		= 100000f;	// これより上（画面Y）で始まるドラッグはめくらない
	#endregion

	private float	base_x;
	private bool	is_init		= false;
	private int		now_anchor	= 0;
	private bool	is_scroll	= false;
	private float	from_x;
	private float	time_cnt;
	private bool	is_drag		= false;
	private Vector3	drag_start;
	private float	scroll_length = 0f;

	void Init() {
		if (is_init) { return; }
		is_init = true;
		// The base is captured once, so later moves are measured from the starting position, not
		// from the current one.
		base_x = transform.localPosition.x;
	}

	float AnchorX(int _no) {
		// With base_x 0 and page_width 10, page 2 is at x = -20.
		return base_x - _no * page_width;
	}

	/// <summary>
	/// 即座にページへ
	/// </summary>
	public void Move(int _no) {
		Init();
		now_anchor = Mathf.Clamp(_no, 0, anchor_num - 1);
		is_scroll = false;
		transform.SetLocalPositionX(AnchorX(now_anchor));
	}

	/// <summary>
	/// アニメーションでページへ
	/// </summary>
	public void ForcingMove(int _no) {
		Init();
		now_anchor = Mathf.Clamp(_no, 0, anchor_num - 1);
		from_x = transform.localPosition.x;
		time_cnt = 0f;
		is_scroll = true;
	}

	public int GetNowAnchorNo() {
		return now_anchor;
	}

	public bool GetScrollFlg() {
		return is_scroll;
	}

	/// <summary>
	/// 今のドラッグ量
	/// </summary>
	public float GetScrollLength() {
		return scroll_length;
	}

	void Update () {
		Init();
		// フリック
		if (Input.GetMouseButtonDown(0) && Input.mousePosition.y < flick_top) {
			is_drag = true;
			drag_start = Input.mousePosition;
		}
		if (is_drag) {
			float _dx = Input.mousePosition.x - drag_start.x;
			// While dragging, GetScrollLength returns the absolute horizontal distance; otherwise
			// it returns 0.
			scroll_length = Mathf.Abs(_dx);
			if (!Input.GetMouseButton(0)) {
				is_drag = false;
				if (scroll_length >= flick_length) {
					// A release after dx = -60 turns to the next page; on the last page the clamp
					// keeps the same page, and the content eases back to it.
					ForcingMove(now_anchor + (_dx < 0 ? 1 : -1));
				}
			}
		} else {
			scroll_length = 0f;
		}

		if (is_scroll) {
			time_cnt += Time.deltaTime;
			float _rate = Mathf.Clamp01(time_cnt / move_time);
			// The animation starts from wherever the content was, so a jump from the middle of an
			// animation still eases smoothly.
			transform.SetLocalPositionX(Mathf.Lerp(from_x, AnchorX(now_anchor), Mathf.SmoothStep(0f, 1f, _rate)));
			if (_rate >= 1f) {
				is_scroll = false;
			}
		}
	}
}
