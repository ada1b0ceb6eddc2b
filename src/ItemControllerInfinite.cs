/*
 * Fills rows of an endless list: once the InfiniteScroll on this object finishes setup, each row
 * it reports goes to the Item found under that row, and the parent ScrollRect is made elastic
 * because the list has no end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// 無限スクロールを利用するためのItemController.
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup {

	/// <summary>
	/// 初期化終了時の呼び出されるコールバック.
	/// </summary>
	public void OnPostSetupItems() {
		var infiniteScroll = GetComponent<InfiniteScroll>();
		infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;
	}
	
	/// <summary>
	/// オブジェクトが選択肢スクロールビューの表示範囲内に入った時に呼び出されたコールバック
	/// </summary>
	public void OnUpdateItem(int itemIndex, GameObject obj) {
		var item = obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemIndex);
	}
}
