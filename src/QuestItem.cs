/*
 * Shows one quest in a list. An achieved quest gets the trophy icon and its mask is hidden. Any
 * other state gets the leaderboard icon with the mask object shown.
 */
using UnityEngine;
using System;

using PriveLio.Quest;

public class QuestItem : BMRecycler {
	[SerializeField] private tk2dSlicedSprite iconSprite = null;
	[SerializeField] private tk2dTextMesh titleText = null;
	[SerializeField] private tk2dTextMesh rewardText = null;
	[SerializeField] private GameObject maskObj = null;

	public void Set(Quest _quest) {
		iconSprite.spriteName = _quest.State.Equals(STATE.ACHIEVED) ? "icn_trophy" : "icn_leaderboard";
		titleText.text = _quest.Title;
		rewardText.text = _quest.Description;
		maskObj.SetActive(!_quest.State.Equals(STATE.ACHIEVED));
	}
}
