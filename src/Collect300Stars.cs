/*
 * Completes a quest once the total star count reaches 300, records this in a saved flag and
 * unlocks skin 13. The handler is live only between BeginTracking and EndTracking. IsAchieved
 * checks the flag alone, so a total of 300 does not count until the handler has run.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

public class Collect300Stars : Quest {
	private const int needCount = 300;
	private const int skinIndex = 13;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 2; } }
	public override string Title { get { return "Guardian of the\ngalaxy"; } }
	public override string Description { get { return "Get Block Skin"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "Collect300Stars"; } }
	protected override bool IsAchieved { get { return DataContainer<Root>.Data.gameData.record.isCollect300Stars; } }

	public override void BeginTracking () {
		ClearPopupHandler.OnCollectStars += OnCollectStars;
	}

	public override void EndTracking () {
		ClearPopupHandler.OnCollectStars -= OnCollectStars;
	}

	private void OnAchieved () {
		State = STATE.ACHIEVED;
	}

	private void OnCollectStars () {
		// Runs only while the flag is false and TotalStarCount is at least 300. For example, 299
		// does nothing, and 300 sets the flag, then the skin, saving each record.
		if(!DataContainer<Root>.Data.gameData.record.isCollect300Stars && DataContainer<Root>.Data.TotalStarCount >= needCount) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isCollect300Stars = true;
			DataContainer<Root>.Data.gameData.SaveContext();

			DataContainer<Root>.Data.skinData[skinIndex].record.state = 1;
			DataContainer<Root>.Data.skinData[skinIndex].SaveContext();
		}
	}
}
