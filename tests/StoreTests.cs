/*
 * Store tests. PaidBilling is an IBillingMethod whose purchases succeed at once and are recorded,
 * and it is put in place with UncleBill.Init. Before that is called, buying changes nothing.
 * InShop opens the store popup from a new game. The tests cover hint packs, ad-free, a video
 * reward and the block skin tab, including what survives a restart.
 */
using System;
using PriveLio;
using PriveLio.Store;
using UnityEngine;
using Xunit;

namespace GameTests;

/// <summary>
/// Initialize reports "ready", Purchase records the id and reports "purchased", restore returns no
/// transactions, and the store calls do nothing.
/// </summary>
sealed class PaidBilling : IBillingMethod
{
	public void Initialize(Action<string> done) => done("ready");
	/// <summary>
	/// Each bought id is followed by a space, in call order.
	/// </summary>
	public string Bought = "";
	public void Purchase(string id, bool consumable, Action<string> done) { Bought += id + " "; done("purchased"); }
	public void RestoreAllTransactions(Action<string[]> done) => done(new string[0]);
	public void OpenStore(string storeParam = null, bool reviewPage = false) { }
	public void SearchStore(string keyword) { }
	public void Dispose() { }
}

public class StoreTests
{
	static Data.Root Root => DataContainer<Data.Root>.Data;

	static Game InShop(string prefs = null)
	{
		var game = new Game(prefs);
		// prefs may be null, and then the game starts with no saved preferences.
		game.Do("touch", "tap exit", "tap shop");
		return game;
	}

	[Fact]
	public void ShopOffersPacksAdFreeAndVideoButUnpaidBuysChangeNothing()
	{
		using var game = InShop();
		var s = game.Screen;
		Assert.Contains("1 StoreItem: buyButton hintIcon countText=\"3\" priceText=\"$0.99\"", s);
		Assert.Contains("2 StoreItem: buyButton hintIcon countText=\"7\" priceText=\"$1.99\"", s);
		Assert.Contains("3 StoreItem: buyButton hintIcon countText=\"15\" priceText=\"$2.99\"", s);
		Assert.Contains("4 StoreItem: buyButton[btn_square_green] adfreeIcon priceText=\"$1.99\"", s);
		Assert.Contains("5 StoreItem: videoButton[btn_square_green] videoIcon rewardText=\"Watch video get free hint\"", s);
		// Unpaid picks leave the screen unchanged, and the hint count stays at its starting 3.
		Assert.Equal(s, game.Do("pick 1", "pick 2", "pick 3", "pick 4"));
		Assert.Equal(3, Root.gameData.record.hintCount);
		Assert.Equal(0, Wallet.GetItemCount("adfree"));
		game.Do("escape");
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void PaidBuysAddHintsAndAdFreeEndsAdsAlsoAtTheNextStart()
	{
		using var game = InShop();
		var billing = new PaidBilling();
		UncleBill.Init(billing);
		Assert.Contains("ads: on", game.Do("pick 1", "pick 2", "pick 3"));
		// 3 + 3 + 7 + 15 = 28.
		Assert.Equal(28, Root.gameData.record.hintCount);
		var s = game.Do("pick 4");
		Assert.Contains("ads: off", s);
		Assert.Contains("4 StoreItem: buyButton[btn_square_grey] adfreeIcon priceText=\"Purchased\"", s);
		// A bought ad-free item turns locked, so a second pick neither buys nor records it again.
		Assert.StartsWith("! item 4 is locked", game.Do("pick 4"));
		Assert.Equal("hint3 hint7 hint15 adfree ", billing.Bought);
		Assert.Contains("hintCountText=\"28\"", game.Do("tap exit"));

		game.Start();
		// This start goes through a popup that "tap right" closes before the shop is opened.
		s = game.Do("touch", "tap right", "tap shop");
		Assert.Contains("ads: off", s);
		Assert.Contains("hintCountText=\"28\"", s);
		Assert.Contains("4 StoreItem: buyButton[btn_square_grey] adfreeIcon priceText=\"Purchased\"", s);
	}

	[Fact]
	public void RewardVideoGivesAHintShownOnThePlayScreenWhenTheStoreCloses()
	{
		using var game = InShop();
		Assert.Contains("CommonPopup: title=\"Reward\" message=\"You get Hint\"", game.Do("pick 5"));
		// Unlike push rewards, the video hint is counted before OK is tapped: 3 + 1 = 4.
		Assert.Equal(4, Root.gameData.record.hintCount);
		Assert.Contains("hintCountText=\"4\"", game.Do("tap ok", "escape"));
	}

	[Fact]
	public void BlocksTabPutsAnUnlockedSkinOnTheBlockAndRefusesLockedOnes()
	{
		// The saved data unlocks skin 1. Skin 0 is the one in use, and every later skin is locked.
		using var game = InShop("""{"skin1":"{\"state\":1}"}""");
		var skins = Root.skinData;
		var s = game.Do("tab blocks");
		Assert.Contains($"1 BlockItem: button[btn_square_grey] skinSprite[{skins[0].name}] inUse buttonText=\"In use\"", s);
		Assert.Contains($"2 BlockItem: button[btn_square_green] skinSprite[{skins[1].name}] buttonText=\"Select\"", s);
		// Listing numbers are one-based, so skin i is row i + 1.
		for (int i = 2; i < skins.Length; i++)
			Assert.Contains($"{i + 1} BlockItem: button[btn_square_grey] skinSprite[{skins[i].name}] lock buttonText=\"Locked\"", s);

		s = game.Do("pick 2");
		Assert.Contains($"1 BlockItem: button[btn_square_green] skinSprite[{skins[0].name}] buttonText=\"Select\"", s);
		Assert.Contains($"2 BlockItem: button[btn_square_grey] skinSprite[{skins[1].name}] inUse buttonText=\"In use\"", s);
		Assert.StartsWith("! item 3 is locked", game.Do("pick 3"));
		Assert.Contains("skin " + skins[1].name, game.Do("tap exit"));
	}

	[Fact]
	public void LockedSkinIgnoresASelectAndTheChosenSkinOutlivesTheRun()
	{
		using var game = InShop("""{"skin1":"{\"state\":1}"}""");
		game.Do("tab blocks");
		// Select is sent directly to the third item, skipping the pick lock check, and must still
		// change nothing.
		GameObject.Find("StorePopup").GetComponentsInChildren<BlockItem>()[2].SendMessage("Select");
		Assert.Equal(0, Root.skinData[2].record.state);
		Assert.Equal(0, Root.gameData.record.currSkinIndex);

		game.Do("pick 2", "tap exit");
		game.Start();
		var s = game.Do("touch", "tap right", "tap shop", "tab blocks");
		Assert.Contains("skin " + Root.skinData[1].name, s);
		Assert.Contains($"2 BlockItem: button[btn_square_grey] skinSprite[{Root.skinData[1].name}] inUse", s);
		// Switching skins leaves skin 0 unlocked.
		Assert.Equal(1, Root.skinData[0].record.state);
	}
}
