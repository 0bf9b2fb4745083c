using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

/// <summary>
/// Completes a one-time quest when the settings popup raises its quest event with value 1, and
/// grants one hint. The saved isSendFeedback flag holds progress and is what IsAchieved reports,
/// while BeginTracking and EndTracking attach and detach the handler.
/// </summary>
public class SendFeedback : Quest {
	private const int rewardCount = 1;
	private const int value = 1;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 7; } }
	public override string Title { get { return "Thanks for\nsupporting"; } }
	public override string Description { get { return "Get 1 Hint"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "SendFeedback"; } }
	protected override bool IsAchieved { get { return DataContainer<Root>.Data.gameData.record.isSendFeedback; } }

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
		// Value 2 on the same event is handled by RateGame and ignored here. Once the flag is
		// true, further value 1 events add no more hints.
		if(!DataContainer<Root>.Data.gameData.record.isSendFeedback && _value == value) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isSendFeedback = true;
			DataContainer<Root>.Data.gameData.record.hintCount++;
			DataContainer<Root>.Data.gameData.SaveContext();
		}
	}
}
