using UnityEngine;

/// <summary>
/// ボタンの tk2dSprite の表示切り替え
/// </summary>
public class tk2dButtonController : MonoBehaviour {
	private tk2dSprite sprite;

	/// <summary>
	/// 表示するスプライト名
	/// </summary>
	public string TextureName {
		set {
			if (sprite == null) { sprite = GetComponentInChildren<tk2dSprite>(); }
			sprite.SetSprite(value);
		}
	}
}
