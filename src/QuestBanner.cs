/*
 * Fills a recycled banner with the quest's title and its description, with the title's line breaks
 * replaced by spaces so it shows on one line.
 */
using UnityEngine;
using System;

public class QuestBanner : BMRecycler {
	[SerializeField] private tk2dTextMesh titleText = null;
	[SerializeField] private tk2dTextMesh rewardText = null;

	public void Init (PriveLio.Quest.Quest quest) {
		titleText.text = quest.Title.Replace("\n", " ");
		rewardText.text = quest.Description;
	}
}
