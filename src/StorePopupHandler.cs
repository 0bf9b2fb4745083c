/*
 * Runs the store popup. On enter, it fills two tab roots from the pool: fixed store entries go on
 * the first, and one block item per skin on the second. It then routes the first toggle through
 * the button switch. On leave, it hands the roots' children back to the pool and forgets the block
 * items. Button and toggle names drive ButtonAction, which plays a click and then closes the popup
 * or shows one tab and hides the other.
 */
using UnityEngine;
using PriveLio;
using PriveLio.MultiPlayer;
using PriveLio.Store;

//=======================================================
public class StorePopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField] Camera cam;
	[SerializeField] GameObject curtain;
	[SerializeField] tk2dUIToggleButton[] toggleButtons;
	[SerializeField] Transform[] tapRoots;
	[SerializeField] Transform[] itemRoots;

	/// <summary>
	/// storeItems, storeItemCounts, storeItemPrices and storeItemsPos are parallel arrays read with
	/// one index. CreateStoreItem loops over storeItems.Length, so the other three must be at least
	/// as long.
	/// </summary>
	private STORE_TYPE[] storeItems = new STORE_TYPE[]
	{
		STORE_TYPE.HINT,
		STORE_TYPE.HINT,
		STORE_TYPE.HINT,
		STORE_TYPE.ADFREE,
		STORE_TYPE.REWARD,
	};

	/// <summary>
	/// Hint entries grant 3, 7 or 15. Ad-free and reward entries carry a count of 0, and the reward
	/// entry has an empty price.
	/// </summary>
	private int[] storeItemCounts = new int[]
	{
		3,7,15,0,0,
	};
	private string[] storeItemPrices = new string [] {
		"$0.99","$1.99","$2.99","$1.99",string.Empty
	};

	/// <summary>
	/// Hint entries form a left column 4 units apart (4.3, 0.3, -3.7); ad-free and reward sit on
	/// the right, also 4 apart.
	/// </summary>
	private Vector2[] storeItemsPos = new Vector2[] {
		new Vector2(-5.9f, 4.3f),
		new Vector2(-5.9f, 0.3f),
		new Vector2(-5.9f, -3.7f),
		new Vector2(5.9f, 2.3f),
		new Vector2(5.9f, -1.7f),
	};

	/// <summary>
	/// Lets SetBlockItemButton refresh every block at once. It is cleared on leave so that
	/// reopening does not keep entries already returned to the pool.
	/// </summary>
	private System.Collections.Generic.List<BlockItem> BlockItemList = new System.Collections.Generic.List<BlockItem>();

	//-----------------------------------------------------
	public void DoDataExchange()
	{

	}

	//-----------------------------------------------------
	public void OnEnterPopup(object param)
	{
		CreateStoreItem();
		// Which tab shows depends on the first toggle's name; any name other than "shop" or
		// "blocks" only plays the click.
		OnToggleTap(toggleButtons[0]);
	}

	//-----------------------------------------------------
	public void OnLeavePopup()
	{
		DestroyStoreItem();
	}

	//-----------------------------------------------------
	void OnEscape()
	{
		// The escape key is handled the same way as the exit button.
		ButtonAction("exit");
	}

	//-----------------------------------------------------
	void OnToggleTap(tk2dUIToggleButton _toggleTap)
	{
		ButtonAction(_toggleTap.name);
	}
	
	//-----------------------------------------------------
	void OnButton(tk2dUIItem _button)
	{
		ButtonAction(_button.name);
	}

	//-----------------------------------------------------
	void ButtonAction(string _buttonName)
	{
		BMSoundHelper.Play("UIclick");

		// Unmatched names fall through after the click sound, with no other effect.
		switch( _buttonName )
		{
		case "exit":
			Scene.ClosePopup("StorePopup");
			break;

		case "shop":
			// Toggle and root index 0 are the shop tab, and index 1 is the blocks tab; each case
			// sets both pairs so that exactly one tab is visible.
			toggleButtons[0].IsOn = true;
			toggleButtons[1].IsOn = false;
			tapRoots[0].gameObject.SetActive(true);
			tapRoots[1].gameObject.SetActive(false);
			break;

		case "blocks":
			toggleButtons[0].IsOn = false;
			toggleButtons[1].IsOn = true;
			tapRoots[0].gameObject.SetActive(false);
			tapRoots[1].gameObject.SetActive(true);
			break;

		}
	}

	//-----------------------------------------------------
	void CreateStoreItem()
	{
		for( int i=0;i<storeItems.Length;i++ )
		{
			var item = BMPool.GetItem("StoreItem", itemRoots[0]).GetComponent<StoreItem>();
			item.transform.localPosition = storeItemsPos[i];
			item.Set(storeItems[i], storeItemCounts[i], storeItemPrices[i]);
		}

		for( int i=0;i<DataContainer<Data.Root>.Data.skinData.Length;i++ )
		{
			var item = BMPool.GetItem("BlockItem", itemRoots[1]).GetComponent<BlockItem>();
			// Blocks are spaced 5.5 units apart from x = -8.8: skin 0 at -8.8, skin 1 at -3.3,
			// skin 2 at 2.2, all at z = -0.1.
			item.transform.localPosition = new Vector3(-8.8f + 5.5f*i, 1.5f, -0.1f);
			// Every block gets the same callback, so any one block can make all of them refresh
			// their buttons.
			item.Set(i, SetBlockItemButton);
			BlockItemList.Add(item);
		}
	}

	//-----------------------------------------------------
	void DestroyStoreItem()
	{
		for( int i=0;i<itemRoots.Length;i++ )
		{
			// Each root's children are passed to BMPool.Abandon by index.
			for( int j=0;j<itemRoots[i].childCount;j++ )
			{
				BMPool.Abandon(itemRoots[i].GetChild(j).gameObject);
			}
		}
		BlockItemList.Clear();
	}

	//-----------------------------------------------------
	void SetBlockItemButton()
	{
		for( int i=0;i<BlockItemList.Count;i++ )
		{
			BlockItemList[i].SetButton();
		}
	}
}
