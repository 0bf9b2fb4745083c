/*
 * Completes a one-time quest when the settings popup raises its quest event with value 2, and
 * grants one hint. Progress lives in the saved isRateGame flag, which IsAchieved reads, and the
 * handler is attached only between BeginTracking and EndTracking.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

public class RateGame : Quest {
	private const int rewardCount = 1;
	private const int value = 2;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 8; } }
	public override string Title { get { return "I love you\nso much"; } }
	public override string Description { get { return "Get 1 Hint"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "RateGame"; } }
	protected override bool IsAchieved { get { return DataContainer<Root>.Data.gameData.record.isRateGame; } }

	public override void BeginTracking () {
		SettingPopupHandler.OnQuest += OnQuest;
	}

	public override void EndTracking () {
		SettingPopupHandler.OnQuest -= OnQuest;
	}

	private void OnAchieved () {
		State = STATE.ACHIEVED;
	}

	private void OnQuest (int _value) {
		// Value 1 on this same event is handled by SendFeedback and is ignored here. The flag
		// stops a repeated value 2 from granting a second hint.
		if(!DataContainer<Root>.Data.gameData.record.isRateGame && _value == value) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isRateGame = true;
			DataContainer<Root>.Data.gameData.record.hintCount++;
			DataContainer<Root>.Data.gameData.SaveContext();
		}
	}
}
