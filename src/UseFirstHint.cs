/*
 * Completes a quest after the first hint is used and rewards one extra hint. It listens to the
 * play scene's hint-use event between BeginTracking and EndTracking, and its completion is judged
 * from the stored used-hint count.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

public class UseFirstHint : Quest {
	private const int needCount = 1;
	private const int rewardCount = 1;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 3; } }
	public override string Title { get { return "It's easy, right?"; } }
	public override string Description { get { return "Get 1 Hint"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "UseFirstHint"; } }
	/// <summary>
	/// This is derived from the count alone, so it can read true while the isUseFirstHint flag is
	/// still false.
	/// </summary>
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
		// The count is read when the event fires, so the check passes only if usedHintCount was
		// already raised. The flag makes the hint grant happen once.
		if(!DataContainer<Root>.Data.gameData.record.isUseFirstHint && DataContainer<Root>.Data.gameData.record.usedHintCount >= needCount) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isUseFirstHint = true;
			DataContainer<Root>.Data.gameData.record.hintCount++;
			DataContainer<Root>.Data.gameData.SaveContext();
		}
	}
}
