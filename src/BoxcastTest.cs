/*
 * Draws editor gizmos that preview a downward box cast from this object when isEnable is set: a
 * ray plus a wire cube where the box would touch something, or a 100-unit ray when nothing is hit.
 */
using UnityEngine;

/// <summary>
/// boxキャストのテストを実行する
/// </summary>
public class BoxcastTest : MonoBehaviour
{
	/// <summary> boxキャストの衝突結果 </summary>
	private RaycastHit hit;
	/// <summary> テスト描画を有効にするか </summary>
	[SerializeField]
	private bool isEnable = false;

	/// <summary>
	/// Scene上にシルエットをDraw
	/// →Draw関数はEditor拡張かMonobehaviorのみずっと呼ばれるヤツ(このヤツ)にしか実装できない
	/// </summary>
	void OnDrawGizmos()
	{

		if (!isEnable)
			return;

		//線の一辺の長さを取得：boxキャストのサイズ
		float halfExtent = this.transform.lossyScale.x * 0.35f;

		// Boxcastが何かに衝突
		bool isHit = Physics.BoxCast(this.transform.position,Vector3.one*halfExtent,Vector3.down, out hit,this.transform.rotation);

		// The cube is drawn at the origin moved down by hit.distance, which is where the box
		// centre sits on contact. Its size is twice halfExtent because BoxCast takes half-extents;
		// for example, a lossyScale.x of 2 gives halfExtent 0.7 and a 1.4-unit cube.
		if (isHit)
		{
			// Boxcastの起点からRaycastの交点までスケールで塗りつぶす
			Gizmos.DrawRay(this.transform.position ,Vector3.down * hit.distance);

			// rayの交点のシルエットのDraw
			Gizmos.DrawWireCube(this.transform.position + Vector3.down * hit.distance, Vector3.one*halfExtent*2);
		}
		else
		{
			// Boxcastの起点からDraw線の長さからスケールで塗りつぶす
			Gizmos.DrawRay(this.transform.position, Vector3.down * 100);
		}
	}
}
