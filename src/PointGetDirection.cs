using UnityEngine;

/// <summary>
/// 点数獲得する演出
/// </summary>
public class PointGetDirection : MonoBehaviour 
{
	// ポイント獲得ウィンドウ
	public GameObject pointGetWindow;
	// ポイント獲得エフェクト
	public ParticleSystem pointEffect;

	/// <summary>
	/// 演出開始
	/// </summary>
	public void StartDirection () 
	{
		// ウィンドウを拡大アニメーションで登場させる
		pointGetWindow.transform.localScale = Vector3.zero;
		// The window grows from zero to full size over 0.5 s.
		iTween.ScaleTo(pointGetWindow, Vector3.one, 0.5f);

		// エフェクト再生開始
		pointEffect.Play();
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	void CloseWindow()
	{
		// This hides the whole effect object, not only pointGetWindow.
		gameObject.SetActive(false);
	}
}
