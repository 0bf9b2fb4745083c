using UnityEngine;
using System;

//=======================================================
/// <summary>
/// A block skin in the store: locked, owned or in use. Tapping an owned skin puts it in use.
/// </summary>
public class BlockItem : BMRecycler
{
	[SerializeField]
	private tk2dSlicedSprite skinSprite;
	[SerializeField]
	private GameObject lockObj;
	[SerializeField]
	private GameObject useObj;
	[SerializeField]
	private GameObject buttonObj;
	[SerializeField]
	private tk2dTextMesh buttonText;

	private int index;
	private Action onChanged;

	//-----------------------------------------------------
	public void Set(int _skinIndex, Action _onChanged)
	{
		index = _skinIndex;
		onChanged = _onChanged;
		skinSprite.spriteName = DataContainer<Data.Root>.Data.skinData[index].name;
		SetButton();
	}

	//-----------------------------------------------------
	public void SetButton()
	{
		int state = DataContainer<Data.Root>.Data.skinData[index].record.state;

		lockObj.SetActive(state == 0);
		useObj.SetActive(state == 2);
		buttonText.text = (state == 0) ? "Locked" : (state == 1) ? "Select" : "In use";
		buttonObj.GetComponent<tk2dSlicedSprite>().spriteName = (state == 1) ? "btn_square_green" : "btn_square_grey";
		buttonObj.GetComponent<BoxCollider>().enabled = state != 0;
	}

	//-----------------------------------------------------
	private void Select()
	{
		BMSoundHelper.Play("UIclick");

		var data = DataContainer<Data.Root>.Data;
		if( data.skinData[index].record.state == 0 ) return;

		var prev = data.skinData[data.gameData.record.currSkinIndex];
		prev.record.state = 1;
		prev.SaveContext();

		data.skinData[index].record.state = 2;
		data.skinData[index].SaveContext();

		data.gameData.record.currSkinIndex = index;
		data.gameData.SaveContext();

		onChanged();
	}
}
