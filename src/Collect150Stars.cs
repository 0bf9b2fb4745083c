/*
 * Completes a quest once the total star count reaches 150, records this in a saved flag and
 * unlocks skin 12. The handler runs on each star-collection event between BeginTracking and
 * EndTracking. IsAchieved reads only the flag, not the live star total.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

public class Collect150Stars : Quest {
	private const int needCount = 150;
	private const int skinIndex = 12;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 1; } }
	public override string Title { get { return "Shine on\nwhole world"; } }
	public override string Description { get { return "Get Block Skin"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "Collect150Stars"; } }
	protected override bool IsAchieved { get { return DataContainer<Root>.Data.gameData.record.isCollect150Stars; } }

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
		// The flag check makes the reward one-time. With 149 stars nothing happens. At 150 or
		// more, the flag is set and saved first, then the skin, and each is written in its own
		// save call.
		if(!DataContainer<Root>.Data.gameData.record.isCollect150Stars && DataContainer<Root>.Data.TotalStarCount >= needCount) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isCollect150Stars = true;
			DataContainer<Root>.Data.gameData.SaveContext();

			DataContainer<Root>.Data.skinData[skinIndex].record.state = 1;
			DataContainer<Root>.Data.skinData[skinIndex].SaveContext();
		}
	}
}
