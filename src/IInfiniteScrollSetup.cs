/*
 * Callbacks an infinite scroll invokes after setup and to refresh an item's GameObject.
 */
using UnityEngine;

public interface IInfiniteScrollSetup {
	void OnPostSetupItems();
	void OnUpdateItem(int itemIndex, GameObject obj);
}
