using UnityEngine;

/// <summary>
/// 通信中表示（回転する円の表示・非表示はTestDialogと同じ）
/// </summary>
public class AccessDialog : TestDialog {
	private const float SHIFT_Y = -200f;	// ずらす量

	/// <summary>
	/// 表示位置を下にずらす
	/// </summary>
	public void Shift() {
		transform.SetLocalPositionY(SHIFT_Y);
	}
}
