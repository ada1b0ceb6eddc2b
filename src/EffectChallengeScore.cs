/*
 * A floating label shows the landing rating and the points gained, then rises and removes itself.
 * Set clamps the rating index, so -1 shows GOOD and 5 shows EXCELLENT. Update moves the label up
 * and destroys it after life_time seconds.
 */
using UnityEngine;

/// <summary>
/// チャレンジの着地評価とスコア表示
/// 浮かび上がって消える
/// </summary>
public class EffectChallengeScore : MonoBehaviour {
	#region SerializeField宣言
	[SerializeField] TextMesh	text_rate;					// 評価
	[SerializeField] TextMesh	text_score;					// スコア
	[SerializeField] float		float_height	= 0.5f;		// 浮かび上がる高さ
	[SerializeField] float		life_time		= 1.2f;		// 消えるまでの秒数
	#endregion

	private static readonly string[] RATE_TEXT = { "GOOD", "GREAT", "EXCELLENT" };
	private float time_cnt = 0f;

	/// <summary>
	/// 評価(0:good 1:great 2:excellent)とスコアを表示
	/// </summary>
	public void Set(int _rate, int _score) {
		text_rate.text = RATE_TEXT[Mathf.Clamp(_rate, 0, RATE_TEXT.Length - 1)];
		text_score.text = "+" + _score;
	}

	void Update () {
		time_cnt += Time.deltaTime;
		// The label rises float_height over life_time; with the defaults that is 0.5 in 1.2 s,
		// about 0.42 per second.
		transform.localPosition += Vector3.up * (float_height / life_time * Time.deltaTime);
		if (time_cnt >= life_time) {
			Destroy(gameObject);
		}
	}
}
