// Stand-in for the EZGUI UI plugin: UIScrollList, a scrolling list of items. It keeps its items
// as children of the list, in order; nothing is drawn or scrolled.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	private List<GameObject> items = new List<GameObject>();

	// The number of items in the list.
	public int Count
	{
		get { return items.Count; }
	}

	// Adds an item at the end of the list and makes it a child of the list.
	public void AddItem(GameObject itemGO)
	{
		itemGO.transform.parent = transform;
		items.Add(itemGO);
	}

	// A copy made by Instantiate keeps its own list (of the copied items).
	internal override void OnCloned()
	{
		base.OnCloned();
		items = new List<GameObject>(items);
	}

	// Removes every item; destroys them when asked, otherwise just takes them off the list.
	public void ClearList(bool destroy)
	{
		foreach (GameObject item in items)
		{
			if (item == null)
			{
				continue;
			}
			if (destroy)
			{
				Destroy(item);
			}
			else
			{
				item.transform.parent = null;
			}
		}
		items.Clear();
	}
}
