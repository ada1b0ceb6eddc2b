// Stand-in for the uGUI infinite-scroll sample (InfiniteScroll): a pool of rows cloned from itemBase, refilled as the list scrolls.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InfiniteScroll : UIBehaviour
{
	[System.Serializable]
	public class OnItemPositionChange : UnityEvent<int, GameObject> { }

	[SerializeField]
	private RectTransform itemBase;

	[SerializeField, Range(0, 30)]
	private int instantiateItemCount = 9;

	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	private readonly List<RectTransform> rows = new List<RectTransform>();
	private int firstIndex;

	public float ItemScale { get { return itemBase == null ? 0f : itemBase.sizeDelta.y; } }

	protected override void Start()
	{
		base.Start();
		if (itemBase != null)
		{
			for (int i = 0; i < instantiateItemCount; i++)
			{
				var row = Instantiate(itemBase.gameObject).GetComponent<RectTransform>();
				row.SetParent(transform, false);
				row.gameObject.SetActive(true);
				rows.Add(row);
			}
			itemBase.gameObject.SetActive(false);
		}
		foreach (var setup in GetComponents<IInfiniteScrollSetup>())
		{
			setup.OnPostSetupItems();
		}
		ScrollTo(firstIndex);
	}

	/// <summary>Scrolls so that the row of index first is the top one, and refills the rows now shown.</summary>
	public void ScrollTo(int first)
	{
		firstIndex = first;
		for (int i = 0; i < rows.Count; i++)
		{
			rows[i].localPosition = new Vector3(0f, -ItemScale * (first + i), 0f);
			onUpdateItem.Invoke(first + i, rows[i].gameObject);
		}
	}
}
