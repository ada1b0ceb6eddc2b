// Stand-in for the uGUI infinite-scroll list (InfiniteScroll): a pool of rows cloned from rowTemplate, filled through onUpdateItem.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InfiniteScroll : UIBehaviour
{
	[SerializeField]
	private RectTransform rowTemplate;

	[SerializeField]
	private int rowCount;

	public UnityEvent<int, GameObject> onUpdateItem = new UnityEvent<int, GameObject>();

	private readonly List<RectTransform> rows = new List<RectTransform>();
	private int firstIndex;

	public float ItemScale { get { return rowTemplate == null ? 0f : rowTemplate.sizeDelta.y; } }

	protected override void Start()
	{
		base.Start();
		if (rowTemplate != null)
		{
			for (int i = 0; i < rowCount; i++)
			{
				var row = Instantiate(rowTemplate.gameObject).GetComponent<RectTransform>();
				row.SetParent(transform, false);
				row.gameObject.SetActive(true);
				rows.Add(row);
			}
			rowTemplate.gameObject.SetActive(false);
		}
		foreach (var setup in GetComponents<IInfiniteScrollSetup>())
		{
			setup.OnPostSetupItems();
		}
		ScrollTo(firstIndex);
	}

	/// <summary>Scrolls so that the row of index first is the top one, and refills the rows now shown.</summary>
	private void ScrollTo(int first)
	{
		firstIndex = first;
		for (int i = 0; i < rows.Count; i++)
		{
			rows[i].localPosition = new Vector3(0f, -ItemScale * (first + i), 0f);
			onUpdateItem.Invoke(first + i, rows[i].gameObject);
		}
	}
}
