/*
 * Exercises the star economy through ScreenKit. Scene sets up a screen with a starting star
 * balance, Press fires button events, Wait advances time, and Balance, Model and Messages read
 * back the results. Billing defaults to unpaid and logs each request into Purchases. The
 * paid-billing test swaps in PaidBilling and restores the unpaid default in its finally block, so
 * later tests are not affected.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	/// <summary>
	/// The product id of each billing request, in order; a repeat request appears twice.
	/// </summary>
	static List<string> Purchases { get { return UM_InAppPurchaseManager.Client.purchaseRequests; } }

	// Browsing to a character shows its price; buying it with stars unlocks it, using it wears it; too few stars buys nothing.
	[Fact]
	public void CharacterBoughtWithStarsAndUsed()
	{
		SceneObjects s = ScreenKit.Scene(2500);
		ScreenKit.Press(ButtonEventType.UICharacterOpen);
		ScreenKit.Wait(0.5f);
		ZENNEMEXItemFlowShopScene shop = ZENNEMEXItemFlowShopScene.INSTANCE;
		Assert.True(UICharacter.INSTANCE.charactersContainer.activeInHierarchy);
		// Shifting the scroll container by one item width moves the selection to item 1, whose
		// price then shows.
		shop.scrollContainer.transform.localPosition = new Vector3(-shop.itemWidth, 0, 0);
		ScreenKit.Wait(0.3f);
		Assert.Equal("1000", ScreenKit.Text(shop.starCostTx));
		Assert.True(shop.buyWithStarBtn.activeSelf);

		ScreenKit.Press(ButtonEventType.UICharacter_BuyWithAds);
		Assert.Equal(100, ScreenKit.Model.getIntData("JFjf3ojimklGT^2__1"));
		// 2500 minus the shown price of 1000 leaves 1500. The save entry for index 1 changes from
		// 0.
		Assert.Equal(1500, ScreenKit.Balance);
		Assert.Contains("UnlockFirstCharacter", UM_GameServiceManager.Instance.unlockedAchievements);
		Assert.True(shop.selectCharacterBtnContainer.activeSelf);

		ScreenKit.Press(ButtonEventType.UICharacter_UseCharacter);
		Assert.Equal(1, ScreenKit.Model.getIntData("F09409jkJP{_F9f43"));
		Assert.True(s.character.allCharacterFigures[1].activeSelf);
		Assert.False(s.character.allCharacterFigures[0].activeSelf);
		Assert.Equal(Config.getLanFoStr("Selected"), ScreenKit.Text(shop.selectBtnWord));

		// Two item widths select item 2. Its price is more than the 1500 left, so the press below
		// buys nothing.
		shop.scrollContainer.transform.localPosition = new Vector3(-2 * shop.itemWidth, 0, 0);
		ScreenKit.Wait(0.3f);
		ScreenKit.Press(ButtonEventType.UICharacter_BuyWithAds);
		Assert.Equal(0, ScreenKit.Model.getIntData("JFjf3ojimklGT^2__2"));
		Assert.Equal(1500, ScreenKit.Balance);
		Assert.Contains(Config.getLanFoStr("Need more stars"), ScreenKit.Messages());
		Assert.Empty(EngineHost.exceptions);
	}

	// The unlock-all purchase goes to billing, which answers unpaid: nothing is unlocked; closing returns to the result screen.
	[Fact]
	public void UnlockAllCharactersUnpaidUnlocksNothing()
	{
		ScreenKit.Scene(0);
		ScreenKit.Press(ButtonEventType.UICharacterOpen);
		ScreenKit.Wait(0.5f);
		ScreenKit.Press(ButtonEventType.UICharacter_BuyWithMoney);
		Assert.Equal(new[] { "unlockallcharacersNew" }, Purchases);
		// Indices 1 to 14 are every entry this key pattern uses in these tests. None changes while
		// billing answers unpaid.
		for (int i = 1; i < 15; i++) Assert.Equal(0, ScreenKit.Model.getIntData("JFjf3ojimklGT^2__" + i));
		Assert.Contains(Config.getLanFoStr("buyfail"), ScreenKit.Messages());

		ScreenKit.Press(ButtonEventType.BackFromCharacter);
		ScreenKit.Wait(0.5f);
		Assert.False(UICharacter.INSTANCE.gameObject.activeSelf);
		Assert.True(UIResult.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// An item unlocks once for its price, a skill climbs level by level at each level's price up to Lv 5; too few stars spends nothing.
	[Fact]
	public void UpgradeSpendsStarsAndRaisesSkillLevel()
	{
		ScreenKit.Scene(900);
		// The object is built inactive so checkKey and lockIcon are set before the component
		// activates. With skill 6 still at level 0, the icon shows.
		GameObject lockGo = new GameObject("perkLock");
		lockGo.SetActive(false);
		CheckUpgradeLock check = lockGo.AddComponent<CheckUpgradeLock>();
		check.checkKey = "6";
		check.lockIcon = new GameObject("lockIcon");
		lockGo.SetActive(true);
		Assert.True(check.lockIcon.activeSelf);

		ScreenKit.Press(ButtonEventType.UIUpgradeOpen);
		Assert.True(UIUpgrade.INSTANCE.gameObject.activeSelf);
		Assert.False(UIResult.INSTANCE.gameObject.activeSelf);
		ZENNEMEXItemFlowUpgradeScene flow = ZENNEMEXItemFlowUpgradeScene.INSTANCE;
		LoadUpgradeInfo item = flow.allItems[0].GetComponent<LoadUpgradeInfo>();
		Assert.True(item.lockIcon.activeSelf);
		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		// 900 minus the 200 unlock price is 700. The second press charges nothing because the item
		// is already unlocked.
		Assert.Equal(700, ScreenKit.Balance);
		Assert.Equal(1, ScreenKit.Model.getIntData("jf9e89jj834fj^&Y87f9oi_0"));
		Assert.False(item.lockIcon.activeSelf);
		Assert.Equal(Config.getLanFoStr("unlocked"), ScreenKit.Text(UIUpgrade.INSTANCE.btnStr));

		ScreenKit.Press(ButtonEventType.ToSkillsBtn);
		ScreenKit.Wait(0.6f);
		Assert.Equal(6, flow.selectItemIndex);
		Assert.Equal(Config.getLanFoStr("技能"), ScreenKit.Text(flow.title));
		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		// Levels 1 and 2 cost 150 and 400, so 700 − 550 = 150.
		Assert.Equal(150, ScreenKit.Balance);
		Assert.Equal(2, ScreenKit.Model.getIntData("jf9e89jj834fj^&Y87f9oi_6"));
		item = flow.allItems[6].GetComponent<LoadUpgradeInfo>();
		Assert.Equal("Lv 2", ScreenKit.Text(item.uLevel));
		Assert.Equal(Config.getLanFoStr("upgrade") + " [1000 " + Config.getLanFoStr("stars") + "]", ScreenKit.Text(UIUpgrade.INSTANCE.btnStr));
		// The button turns off because 150 is below the next price of 1000.
		Assert.False(UIUpgrade.INSTANCE.uBtn.GetComponent<Button3D>().isFunctional);
		ScreenKit.Wait(0.6f);
		// After the wait, the lock from the start of the test sees skill 6 above 0 and hides its
		// icon.
		Assert.False(check.lockIcon.activeSelf);

		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		Assert.Equal(150, ScreenKit.Balance);
		Assert.Equal(2, ScreenKit.Model.getIntData("jf9e89jj834fj^&Y87f9oi_6"));
		Assert.Contains(Config.getLanFoStr("Need more stars"), ScreenKit.Messages());

		// Forcing level 5 with a large balance shows that the cap stops further spending: the
		// balance stays 100150.
		ScreenKit.Model.changeData_intValue("jf9e89jj834fj^&Y87f9oi_6", 5);
		ScreenKit.Model.changeLongData_ByIntValue(ScreenKit.Stars, 100000);
		flow.refreshCurrentData();
		Assert.Equal(Config.getLanFoStr("max level"), ScreenKit.Text(UIUpgrade.INSTANCE.btnStr));
		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		Assert.Equal(100150, ScreenKit.Balance);
		Assert.Equal(5, ScreenKit.Model.getIntData("jf9e89jj834fj^&Y87f9oi_6"));
		Assert.Empty(EngineHost.exceptions);
	}

	// On the first opening the selected item's button shows, not the last item's, and its tap unlocks it.
	[Fact]
	public void UpgradeFirstOpeningShowsSelectedItem()
	{
		ScreenKit.Scene(220);
		ScreenKit.Press(ButtonEventType.UIUpgradeOpen);
		Assert.Equal(Config.getLanFoStr("unlock"), ScreenKit.Text(UIUpgrade.INSTANCE.btnStr));
		Assert.True(UIUpgrade.INSTANCE.uBtn.GetComponent<Button3D>().isFunctional);
		ScreenKit.Press(ButtonEventType.UIUpgradeBtn);
		// 220 minus the 200 unlock price leaves 20.
		Assert.Equal(20, ScreenKit.Balance);
		Assert.Equal(1, ScreenKit.Model.getIntData("jf9e89jj834fj^&Y87f9oi_0"));
	}

	// Only as many perk slots show as the first skill's level.
	[Fact]
	public void PerkSlotsFollowSkillLevel()
	{
		// The setup callback runs while the scene is built, so the skill is already at level 2
		// when the perks component first reads it.
		ScreenKit.Scene(0, () => ScreenKit.Model.changeData_intValue("jf9e89jj834fj^&Y87f9oi_6", 2));
		GameObject go = new GameObject("perks");
		go.SetActive(false);
		OnlyShowWhenHasSkill only = go.AddComponent<OnlyShowWhenHasSkill>();
		only.items = new List<GameObject>();
		for (int i = 0; i < 5; i++) only.items.Add(SceneFixture.Child(go, "slot" + i));
		go.SetActive(true);
		// One frame lets the component apply the level to its slots.
		EngineHost.Step();
		// With level 2, slots 0 and 1 show and slots 2 to 4 stay hidden.
		for (int i = 0; i < 5; i++) Assert.Equal(i < 2, only.items[i].activeSelf);
	}

	// A star pack goes to billing through IAPUtils_JW; unpaid, no stars arrive.
	[Fact]
	public void StarPackUnpaidAddsNoStars()
	{
		ScreenKit.Scene(40);
		ScreenKit.Press(ButtonEventType.BuyStarWithMoney);
		Assert.True(UIBuyStar.INSTANCE.gameObject.activeSelf);
		Assert.Equal("40", ScreenKit.Text(UIBuyStar.INSTANCE.starText));
		ScreenKit.Press(ButtonEventType.BtnBuyStar, 0);
		Assert.Equal(new[] { "buystarsamllNew" }, Purchases);
		Assert.Equal(40, ScreenKit.Balance);
		Assert.Contains(Config.getLanFoStr("buyfail"), ScreenKit.Messages());

		ScreenKit.Press(ButtonEventType.UIBuyStarClose);
		ScreenKit.Wait(0.5f);
		Assert.False(UIBuyStar.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// Paid, a star pack credits the star balance and turns ads off, once per pack.
	[Fact]
	public void PaidStarPackCreditsBalanceOnce()
	{
		ScreenKit.Scene(40, null, null, new PaidBilling { paid = true });
		try
		{
			ScreenKit.Press(ButtonEventType.BuyStarWithMoney);
			ScreenKit.Press(ButtonEventType.BtnBuyStar, 0);
			// The small pack adds 9000: 40 + 9000 = 9040.
			Assert.Equal(9040, ScreenKit.Balance);
			Assert.Equal("9040", ScreenKit.Text(UIBuyStar.INSTANCE.starText));
			Assert.False(IntegratedAdsNetWork.INSTANCE.isAdsEnabled);
			// The request is logged again, but the balance does not move, since each pack credits
			// only once.
			ScreenKit.Press(ButtonEventType.BtnBuyStar, 0);
			Assert.Equal(9040, ScreenKit.Balance);
			ScreenKit.Press(ButtonEventType.BtnBuyStar, 1);
			// The large pack adds 90000: 9040 + 90000 = 99040.
			Assert.Equal(99040, ScreenKit.Balance);
			Assert.Equal(new[] { "buystarsamllNew", "buystarsamllNew", "buystarlargeNew" }, Purchases);
			Assert.Empty(EngineHost.exceptions);
		}
		finally
		{
			// Puts billing back to unpaid even if an assert above fails.
			ScreenKit.Unpaid();
		}
	}

	// The reward ad adds stars and starts a cooldown; pressed again during it, nothing is added.
	[Fact]
	public void StarsForAdThenCooldown()
	{
		ScreenKit.Scene(10);
		UIBuyStarWithAds ads = UIBuyStarWithAds.INSTANCE;
		Assert.Equal(Config.getLanFoStr("[Available]"), ScreenKit.Text(ads.cdText));
		Assert.Equal("250", ScreenKit.Text(ads.starNow));
		ScreenKit.Press(ButtonEventType.BtnWatchAdsBuyStar);
		// 10 + 250 = 260.
		Assert.Equal(260, ScreenKit.Balance);
		ScreenKit.Wait(2);
		// After the reward, the next reward reads 500 and the cooldown text counts down.
		Assert.Equal("500", ScreenKit.Text(ads.starNow));
		Assert.StartsWith("[0", ScreenKit.Text(ads.cdText));
		Assert.False(ads.GetComponent<Button3D>().isFunctional);

		ScreenKit.Press(ButtonEventType.BtnWatchAdsBuyStar);
		Assert.Equal(260, ScreenKit.Balance);
		// The second press during the cooldown does not raise this counter or the balance.
		Assert.Equal(1, ScreenKit.Model.getIntData("FOJIIE(*U#BNmHM<><:R"));
		Assert.Contains(Config.getLanFoStr("Available in") + " [0", ScreenKit.Messages());
		Assert.Empty(EngineHost.exceptions);
	}
}
