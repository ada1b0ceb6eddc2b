/*
 * Prepares a looping list by making the parent ScrollRect elastic and marking setup as done; it
 * registers no row listener of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ループ再生する時のItemController.
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup {

    private bool isSetuped = false;

    /// <summary>
    /// 初期化終了時の呼び出されるコールバック.
    /// </summary>
    public void OnPostSetupItems() {
        GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;

        isSetuped = true;
    }
	
	/// <summary>
	/// オブジェクトが選択肢スクロールビューの表示範囲内に入った時に呼び出されたコールバック
	/// </summary>
	public void OnUpdateItem(int itemIndex, GameObject obj) {
        // Rows are filled only while isSetuped is false; after OnPostSetupItems has run, every
        // call returns and leaves the row untouched.
        if(isSetuped) { return; }
		var item = obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemIndex);
	}
}
