using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

/// <summary>
/// Completes a quest once 50 hints have been used in total and rewards one extra hint. It listens
/// to the play scene's hint-use event between BeginTracking and EndTracking, and IsAchieved reads
/// the stored used-hint count.
/// </summary>
public class UseTotal50Hints : Quest {
	private const int needCount = 50;
	private const int rewardCount = 1;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 5; } }
	public override string Title { get { return "Are you..\nseriously?"; } }
	public override string Description { get { return "Get 1 Hint"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "UseTotal50Hints"; } }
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
		// Needs the flag still false and a count of at least 50. For example, 49 does nothing,
		// while 50 sets the flag, adds one hint and saves.
		if(!DataContainer<Root>.Data.gameData.record.isUseTotal50Hints && DataContainer<Root>.Data.gameData.record.usedHintCount >= needCount) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isUseTotal50Hints = true;
			DataContainer<Root>.Data.gameData.record.hintCount++;
			DataContainer<Root>.Data.gameData.SaveContext();
		}
	}
}
