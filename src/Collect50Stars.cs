/*
 * Completes a quest once the total star count reaches 50, records this in a saved flag and unlocks
 * skin 11. It responds to the star-collection event between BeginTracking and EndTracking.
 * IsAchieved reads only the stored flag.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using PriveLio;
using Data;
using PriveLio.Quest;

public class Collect50Stars : Quest {
	private const int needCount = 50;
	private const int skinIndex = 11;

	public override int GroupIndex { get { return 9999; } }
	public override int Index { get { return 0; } }
	public override string Title { get { return "Twinkle twinkle\nlittle star"; } }
	public override string Description { get { return "Get Block Skin"; } }
	public override string RewardItemName { get { return "coin"; } }
	public override int RewardCount { get { return 10; } }
	public override string ID { get { return "Collect50Stars"; } }
	protected override bool IsAchieved { get { return DataContainer<Root>.Data.gameData.record.isCollect50Stars; } }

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
		// The flag keeps this to one grant. At 49 stars nothing happens. At 50 or more, the flag
		// and the skin are set and saved in that order.
		if(!DataContainer<Root>.Data.gameData.record.isCollect50Stars && DataContainer<Root>.Data.TotalStarCount >= needCount) {
			State = STATE.ACHIEVED;

			DataContainer<Root>.Data.gameData.record.isCollect50Stars = true;
			DataContainer<Root>.Data.gameData.SaveContext();

			DataContainer<Root>.Data.skinData[skinIndex].record.state = 1;
			DataContainer<Root>.Data.skinData[skinIndex].SaveContext();
		}
	}
}
