// Stand-in for the uGUI infinite-scroll sample's Item row: shows its index.
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
	[SerializeField]
	private Text uiText;

	public void UpdateItem(int count)
	{
		if (uiText != null) uiText.text = count.ToString();
	}
}
