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

	public float ItemScale { get { return rowTemplate == null ? 0f : rowTemplate.sizeDelta.y; } }

	protected override void Start()
	{
		base.Start();
		var rows = new List<RectTransform>();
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
		// The rows from the top, each filled by onUpdateItem.
		for (int i = 0; i < rows.Count; i++)
		{
			rows[i].localPosition = new Vector3(0f, -ItemScale * i, 0f);
			onUpdateItem.Invoke(i, rows[i].gameObject);
		}
	}
}
