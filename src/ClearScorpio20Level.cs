/*
 * Completes a quest when the twentieth level (index 19) of package 7 is cleared with stars, and
 * unlocks skin 23 as the reward. BeginTracking attaches the clear-level handler and EndTracking
 * detaches it, so they must be called as a pair.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

public class ClearScorpio20Level : Quest {
	private const int packageNum = 7;
	private const int levelIndex = 19;
	private const int skinIndex = 23;

	public override int GroupIndex { get { return 7; } }
	public override int Index { get { return 0; } }
	public override string Title { get { return "I am the\nScorpion King!"; } }
	public override string Description { get { return "Get Block Skin"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "ClearScorpio20Level"; } }
	/// <summary>
	/// Both the level's stars and skin 23's state must be above 0 for the quest to read as
	/// achieved.
	/// </summary>
	protected override bool IsAchieved {
		get { return DataContainer<Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0 && DataContainer<Root>.Data.skinData[skinIndex].record.state > 0; }
	}

	public override void BeginTracking () {
		ClearPopupHandler.OnClearedLevel += OnClearedLevel;
	}

	public override void EndTracking () {
		ClearPopupHandler.OnClearedLevel -= OnClearedLevel;
	}

	private void OnAchieved () {
		State = STATE.ACHIEVED;
	}

	/// <summary>
	/// Acts only if stars are already stored for this level when the event arrives and the event
	/// names package 7, level 19; an event for (7, 18) is ignored.
	/// </summary>
	private void OnClearedLevel (int _packageNum, int _levelIndex) {
		if(DataContainer<Root>.Data.packageData[packageNum].levels[levelIndex].record.earnedStar > 0) {
			if(packageNum.Equals(_packageNum)) {
				if(levelIndex.Equals(_levelIndex)) {
					State = STATE.ACHIEVED;

					DataContainer<Root>.Data.skinData[skinIndex].record.state = 1;
					DataContainer<Root>.Data.skinData[skinIndex].SaveContext();
				}
			}
		}
	}
}
