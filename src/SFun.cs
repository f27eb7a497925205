using UnityEngine;

public class SFun {

	/// <summary>
	/// The same search as Manager.getChildGameObject: the first object of that name under
	/// fromGameObject, inactive ones included, or null.
	/// </summary>
	public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
	{
		return Manager.getChildGameObject(fromGameObject, withName);
	}

	/// <summary>
	/// Level 0 is the direct parent, 1 its parent, and so on.
	/// </summary>
	public static GameObject getParentGameObject(GameObject fromGameObject, int level)
	{
		Transform parent = fromGameObject.transform.parent;
		for (int a = 0; a < level; a++)
		{
			parent = parent.parent;
		}
		return parent.gameObject;
	}
}
