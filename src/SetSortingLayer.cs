using UnityEngine;

/// <summary>
/// メッシュのシートおよびシートの順序の設定
/// </summary>
public class SetSortingLayer : MonoBehaviour {
	#region SerializeField宣言
	[SerializeField]
	MeshRenderer	mesh					= null;				// メッシュ
	#endregion

	#region PublicField宣言
	public string MySortingLayer;							// シートの名前
	public int MySortingOrderInLayer;						// シートの順序
	#endregion

	// Use this for initialization
	void Start () {
		// Applied once in Start, so changing MySortingLayer or MySortingOrderInLayer later has no
		// effect until the component starts again.
		mesh.sortingLayerName = MySortingLayer;				// スプライト設定
		mesh.sortingOrder = MySortingOrderInLayer;			// スプライト順序
	}
}
