using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

/// <summary>
/// Completes a quest once 10 hints have been used in total and rewards one extra hint. The hint-use
/// handler is attached in BeginTracking and removed in EndTracking. IsAchieved compares the stored
/// used-hint count with the threshold.
/// </summary>
public class UseTotal10Hints : Quest {
	private const int needCount = 10;
	private const int rewardCount = 1;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 4; } }
	public override string Title { get { return "Don't worry,\nWe'll help you"; } }
	public override string Description { get { return "Get 1 Hint"; } }
	public override string RewardItemName { get { return "coin"; } }
	/// <summary>
	/// This returns needCount, so its value is 10, the same number the other quests return
	/// directly.
	/// </summary>
	public override int RewardCount { get { return needCount; } }
	public override string ID { get { return "UseTotal10Hints"; } }
	protected override bool IsAchieved { get { return DataContainer<Root>.Data.gameData.record.usedHintCount >= needCount; } }

	public override void BeginTracking () {
		PlaySceneHandler.onUseHint += OnUseHint;
	}

	public override void EndTracking () {
		PlaySceneHandler.onUseHint -= OnUseHint;
	}

	private void OnAchieved () {
		State = STATE.ACHIEVED;
	}

	private void OnUseHint () {
		// With 9 recorded uses nothing happens. On an event with 10 or more, the flag is set, one
		// hint is added and the record is saved, and the flag blocks any repeat.
		if(!DataContainer<Root>.Data.gameData.record.isUseTotal10Hints && DataContainer<Root>.Data.gameData.record.usedHintCount >= needCount) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isUseTotal10Hints = true;
			DataContainer<Root>.Data.gameData.record.hintCount++;
			DataContainer<Root>.Data.gameData.SaveContext();
		}
	}
}
