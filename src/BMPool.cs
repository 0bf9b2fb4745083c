using System.Collections.Generic;
using UnityEngine;

//=======================================================
/// <summary>
/// A pooled object. Abandoned ones wait, hidden under their last parent, to be handed out again.
/// </summary>
public class BMRecycler : MonoBehaviour
{
	public RECYCLE_STATE recycleState = RECYCLE_STATE.PREPARED;
	public string prefabName;
}

//=======================================================
public static class BMPool
{
	static readonly List<BMRecycler> items = new List<BMRecycler>();

	//-----------------------------------------------------
	/// <summary> Reuses an abandoned instance of the prefab, else makes one from Resources. </summary>
	public static GameObject GetItem(string _prefabName, Transform _parent)
	{
		items.RemoveAll(i => i == null);
		BMRecycler item = items.Find(i => i.prefabName == _prefabName && i.recycleState == RECYCLE_STATE.ABANDONED);
		if( item == null )
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load(_prefabName));
			item = go.GetComponent<BMRecycler>();
			item.prefabName = _prefabName;
			items.Add(item);
		}

		item.transform.parent = _parent;
		item.recycleState = RECYCLE_STATE.OCCUPIED;
		item.gameObject.SetActive(true);
		return item.gameObject;
	}

	//-----------------------------------------------------
	/// <summary> Hides the object and leaves it under its parent for the next GetItem. </summary>
	public static void Abandon(GameObject _go)
	{
		_go.GetComponent<BMRecycler>().recycleState = RECYCLE_STATE.ABANDONED;
		_go.SetActive(false);
	}
}
