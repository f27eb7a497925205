using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of inactive clones of one prefab under a parent. Get hands out a free (inactive) clone
/// and the caller places and activates it; a clone is free again once it is deactivated.
/// </summary>
public class GOStack {

	private GameObject parent;
	private GameObject prefab;
	private List<GameObject> items = new List<GameObject>();

	public GOStack(GameObject parent, GameObject prefab, int count)
	{
		this.parent = parent;
		this.prefab = prefab;

		for (int a = 0; a < count; a++)
		{
			addItem();
		}
	}

	private GameObject addItem()
	{
		GameObject item = (GameObject)Object.Instantiate(prefab);
		item.SetActive(false);
		item.transform.parent = parent.transform;
		items.Add(item);
		return item;
	}

	public GameObject Get()
	{
		for (int a = 0; a < items.Count; a++)
		{
			if (!items[a].activeSelf)
				return items[a];
		}

		return addItem();
	}

	public void Reset()
	{
		for (int a = 0; a < items.Count; a++)
		{
			items[a].SetActive(false);
		}
	}
}
