/*
 * Limits an InfiniteScroll to max rows. After setup it registers the row callback, clamps the
 * parent ScrollRect and sizes this RectTransform to hold exactly max rows. Rows outside 0..max-1
 * are hidden instead of filled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// 最大数を指定するときのItemController.
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup {
	[SerializeField, Range(1, 999)]
	int max = 30;

	/// <summary>
	/// 初期化終了時の呼び出されるコールバック.
	/// ベースとなるTransformのサイズ調整
	/// </summary>
	public void OnPostSetupItems() {
		var infiniteScroll = GetComponent<InfiniteScroll>();
		infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
		var rectTransform = GetComponent<RectTransform>();
		var size = rectTransform.sizeDelta;
		// Content height is one row height per item, e.g. ItemScale 100 and max 30 give 3000.
		size.y = infiniteScroll.ItemScale * max;
		rectTransform.sizeDelta = size;
	}
	
	/// <summary>
	/// オブジェクトが選択肢スクロールビューの表示範囲内に入った時に呼び出されたコールバック
	/// </summary>
	public void OnUpdateItem(int itemIndex, GameObject obj) {
		if (itemIndex < 0 || itemIndex >= max) {
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);
		var item = obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemIndex);
	}
}
