using UnityEngine;

/// <summary>
/// 同じオブジェクトの tk2dSprite の表示切り替え
/// </summary>
public class tk2dSpriteController : MonoBehaviour {
	private tk2dSprite sprite;

	tk2dSprite Sprite {
		get {
			if (sprite == null) { sprite = GetComponent<tk2dSprite>(); }
			return sprite;
		}
	}

	/// <summary>
	/// 表示するスプライト名
	/// </summary>
	public string TextureName {
		set { Sprite.SetSprite(value); }
	}

	/// <summary>
	/// スプライトコレクションを切り替え（続けて TextureName を設定する）
	/// </summary>
	public void SetCollectionData(tk2dSpriteCollectionData _data) {
		Sprite.Collection = _data;
	}
}
