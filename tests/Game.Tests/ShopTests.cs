/*
 * Tests the shop: store tabs and purchases through FakeStore, removing ads, bundles and sale
 * packs, the daily bonus calendar, VIP purchase and expiry, the spin wheel and the hot-sale offer.
 * Purchases are declined unless ApproveNextPurchase is called first, so each test can check both a
 * declined and a paid path. Menu starts from a save whose menu opens with no popup of its own, and
 * Show splits the text from show into lines. Results are read from PlayerPrefs, the gear lists and
 * the reward popup's lines.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The shop: store and purchases, daily bonus, VIP, spin wheel, hot-sale offer.</summary>
public class ShopTests : GameTest
{
    /// <summary>A later start: the menu with no popup of its own.</summary>
    void Menu()
    {
        Saved("tur", 1);
        Saved("ftur", 1);
        Start();
        Run("tick 300");
    }

    /// <summary>
    /// Splitting into lines means that Assert.Contains on this array needs an exactly equal line,
    /// while Contains on a single string matches any substring.
    /// </summary>
    string[] Show() => Run("show").Split('\n');

    [Fact]
    public void StoreOpensOnItsTabsAndAGemPackIsGrantedOnlyWhenPaid()
    {
        Menu();
        Run("click MenuControl.storeBt");
        Assert.Contains("Store tab: Hot", Show());
        Run("click infoPackInventoryInShop.Init Each pack holds one piece.");
        Assert.Contains("Store info: Each pack holds one piece.", Show());
        Run("click infoPackInventoryInShop.des");
        Assert.DoesNotContain(Show(), l => l.StartsWith("Store info"));
        Run("click StoreControl.OpenPanel 2");
        Assert.Contains("Store tab: Gem", Show());
        Assert.DoesNotContain("Store tab: Hot", Show());

        Run("click IapControl.BuyProductID gempack1");
        // A declined payment grants no gems, yet FirstIAP is still set to 1.
        Assert.Contains("log: OnPurchaseFailed: FAIL. Product: 'gempack1', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal(0f, PlayerPrefs.GetFloat("gem"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstIAP"));

        FakeStore.ApproveNextPurchase();
        Run("click IapControl.BuyProductID gempack1");
        // The paid gem pack adds 200 gems, shown on the counter and in the reward popup.
        Assert.Equal(200f, PlayerPrefs.GetFloat("gem"));
        Assert.Contains("Gem: 200", Show());
        Assert.Contains("Reward1: Gems", Show());
        Assert.Contains("Reward1 count: 200", Show());
        NoException();
    }

    [Fact]
    public void RemovingAdsHidesTheOfferOnTheNextOpen()
    {
        Menu();
        Run("click MenuControl.storeBt");
        FakeStore.ApproveNextPurchase();
        Run("click StoreControl.RemoveAds");
        Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        Run("click MenuControl.CloseAllPanel");
        Run("click MenuControl.storeBt");
        // Once ads are removed, the offer line is gone the next time the store opens.
        Assert.DoesNotContain(Show(), l => l.StartsWith("Remove ads"));
        NoException();
    }

    [Theory]
    [InlineData("bundle5", "gem", 1200)]
    [InlineData("bundle6", "powerupAttack", 30)]
    [InlineData("bundle7", "gem", 3000)]
    [InlineData("bundle8", "gem", 5000)]
    public void BundlePopupShowsWhatWasAdded(string bundle, string key, int added)
    {
        Menu();
        FakeStore.ApproveNextPurchase();
        Run("click IapControl.BuyProductID " + bundle);
        // Gems are saved as a float and power-ups as an int, so the key picks which getter to use.
        Assert.Equal(added, key == "gem" ? PlayerPrefs.GetFloat(key) : PlayerPrefs.GetInt(key));
        Assert.Contains("Reward2 count: " + added, Show());
        NoException();
    }

    [Fact]
    public void SalePackShowsTheGearBought()
    {
        Menu();
        Run("click MenuControl.OpenShop 6");
        FakeStore.ApproveNextPurchase();
        Run("click IapControl.BuyProductID saleweapon2");
        Assert.Contains("Sale: Sword 5", Show());
        Assert.Contains("Sale count: x1", Show());
        // The popup shows "Sword 5" for the weapon whose image index is 4.
        Assert.Contains(AddGearControl.listweapon.listweapon, g => g.indexImage == 4);
        Run("click SaleInventoryIngame.Close");
        Assert.DoesNotContain(Show(), l => l.StartsWith("Sale"));
        NoException();
    }

    [Fact]
    public void DailyBonusIsClaimedOnceOnItsDay()
    {
        Menu();
        Assert.True(DailyBonusButton.Instance.noti.activeSelf);
        Run("click MenuControl.ActiveDailyBonus");
        Assert.Contains("Day1 reward: Coins", Show());
        Assert.Contains("Day1 count: 500", Show());

        Run("click Day1/ItemDailyBonusControl.CollectedItem");
        // Day 1 grants 500 gold once, marks CollectDay1 and clears the notification dot.
        Assert.Equal(500f, PlayerPrefs.GetFloat("gold"));
        Assert.Contains("Gold: 500", Show());
        Assert.Contains("Reward1: Coins", Show());
        Assert.Equal(1, PlayerPrefs.GetInt("CollectDay1"));
        Assert.True(DailyBonusControl.Instance.listItem[0].CollectItem.activeSelf);
        Assert.False(DailyBonusButton.Instance.noti.activeSelf);

        Run("click Day1/ItemDailyBonusControl.CollectedItem");
        Run("click Day1/ItemDailyBonusControl.CollectRewarded");
        // Further clicks on day 1, including the rewarded one, add no gold and show the notice.
        Assert.Equal(500f, PlayerPrefs.GetFloat("gold"));
        Assert.Contains("txt: Only today's bonus can be collected, once a day!", Show());
        NoException();
    }

    [Fact]
    public void NextDaysBonusIsDoubledAfterAnAd()
    {
        // A calendar that started a day ago makes today day 2, so day 1 can no longer be
        // collected.
        PlayerPrefs.SetString("startdailybonus", DateTime.Now.AddDays(-1).ToString());
        Menu();
        Run("click MenuControl.ActiveDailyBonus");
        Run("click Day1/ItemDailyBonusControl.CollectedItem");
        Assert.Contains("txt: Only today's bonus can be collected, once a day!", Show());
        Assert.Equal("collectedSpr0", DailyBonusControl.Instance.listItem[0].collectedImg.sprite.name);

        Run("click Day2/ItemDailyBonusControl.CollectRewarded");
        // The rewarded ad is counted only once, and the day 2 reward of 40 gems is granted.
        Assert.Single(log, "log: Ads: rewarded ad counted as watched (no ad network)");
        Assert.Equal(40f, PlayerPrefs.GetFloat("gem"));
        Assert.Contains("Reward1 count: 40", Show());
        Assert.Equal(1, PlayerPrefs.GetInt("CollectDay2"));
        NoException();
    }

    [Fact]
    public void AWeekLaterTheCalendarStartsAgain()
    {
        PlayerPrefs.SetString("startdailybonus", DateTime.Now.AddDays(-7).ToString());
        Saved("CollectDay1", 1);
        Menu();
        // Seven days after its start, the calendar is back at index 1 with CollectDay1 cleared.
        Assert.Equal(1, MenuControl.Instance.Dailybonus.indextime);
        Assert.Equal(0, PlayerPrefs.GetInt("CollectDay1"));
        Assert.True(DailyBonusButton.Instance.noti.activeSelf);
    }

    [Fact]
    public void VipIsBoughtThenItsDailyGemsCollectedOnce()
    {
        Menu();
        Run("click VipUIControl.Init");
        Assert.Contains("Vip1: <size=25>Purchase</size> / 4.99$ <size=20>/month</size>", Show());
        Run("click Vip1/ItemVipUi.Clickme");
        Assert.Contains("log: OnPurchaseFailed: FAIL. Product: 'vippack11', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal(0, PlayerPrefs.GetInt("currentvip"));

        // Counts the gear in all four gear lists, so a gift in any slot is seen.
        Func<int> gear = () => Enumerable.Range(0, 4).Sum(t => AddGearControl.ListOf(t).Count);
        int before = gear();
        FakeStore.ApproveNextPurchase();
        Run("click Vip1/ItemVipUi.Clickme");
        Assert.Equal(1, PlayerPrefs.GetInt("currentvip"));
        Assert.Equal(1, GameStatesControl.Instance.vipCur.idVip);
        // The tier adds one piece of gear and ends 30 days after today. The expiry is shown as
        // day/month/year.
        Assert.Equal(before + 1, gear());
        var end = DateTime.Now.AddDays(30);
        Assert.Contains("Vip expiry: Purchase / Expired " + end.Day + "/" + end.Month + "/" + end.Year, Show());
        Assert.Contains("Reward1: Vip Blue", Show());
        Assert.Contains("Icon_vip1(Clone): VIP 1", Show());
        Assert.Contains("Vip1: <size=25>Collect</size> / 20<sprite=1>", Show());

        Run("click Vip1/ItemVipUi.Clickme");
        Run("click Vip1/ItemVipUi.Clickme");
        // Of the two collect clicks, only the first grants the 20 gems.
        Assert.Equal(20f, PlayerPrefs.GetFloat("gem"));
        Assert.Contains("Vip1: Collected", Show());
        // A higher tier bought after that one-item popup shows its gear beside the tier again.
        FakeStore.ApproveNextPurchase();
        Run("click Vip2/ItemVipUi.Clickme");
        Assert.Contains("Reward1: Vip Yellow", Show());
        Assert.Contains(Show(), l => l.StartsWith("Reward2: "));

        // Once "timeendvip" has passed, the tier has ended and the card offers the purchase again.
        PlayerPrefs.SetString("timeendvip", DateTime.Now.AddMinutes(-1).ToString());
        Menu();
        Run("click VipUIControl.Init");
        // Starting after the end time resets the tier to 0, both in the save and in
        // GameStatesControl.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("currentvip"), GameStatesControl.Instance.vipCur.idVip));
        Assert.Contains("Vip1: <size=25>Purchase</size> / 4.99$ <size=20>/month</size>", Show());
        NoException();
    }

    [Fact]
    public void SpinStopsOnThePrizeAndGrantsItsCount()
    {
        Menu();
        Run("click MenuControl.OnspinBt");
        Run("tick");
        Assert.Contains("Prize3: Attack Power / +2", Show());
        // Seeding Unity's random makes the spin's result fixed. The second click does not add a
        // second prize: only 2 Attack Power are granted.
        UnityEngine.Random.InitState(5);
        Run("click SpinControl.Spin");
        Run("click SpinControl.Spin");
        Run("tick 200");
        // The wheel comes to rest at 120 degrees, within one decimal place.
        Assert.Equal(120f, MenuControl.Instance.spin.wheel.localEulerAngles.z, 1);
        Assert.Equal(2, PlayerPrefs.GetInt("powerupAttack"));
        Assert.Contains("Reward1: Boost Item", Show());
        Assert.Contains("Reward1 count: 2", Show());
        NoException();
    }

    [Fact]
    public void HotSaleOfferIsBrowsedAndBought()
    {
        string[] sets = { "Destroyer", "Green", "Purple", "Blue" };
        int[] images = { 11, 13, 14, 12 };
        Menu();
        Run("click MenuControl.ShowInven");
        // Finds which of the four sets the offer opened on.
        int shown = Array.FindIndex(sets, s => Show().Contains("Hot sale set: " + s + " set"));
        Run("click HotPackMenuControl.Next");
        // A one-item popup first: the set's four pieces are all shown after it.
        Run("click MenuControl.ActiveDailyBonus");
        Run("click Day1/ItemDailyBonusControl.CollectedItem");
        // Next moves to the following set and wraps around: Blue, at index 3, goes back to
        // Destroyer, at index 0.
        int next = (shown + 1) % 4;
        Assert.Contains("Hot sale set: " + sets[next] + " set", Show());

        FakeStore.ApproveNextPurchase();
        Run("click HotPackMenuControl.buy");
        Run("tick");
        Assert.Contains(AddGearControl.listhelmet.listhelmet, g => g.indexImage == images[next]);
        // The popup names the helmet by its image index plus one.
        Assert.Contains("Reward2: Helmet " + (images[next] + 1), Show());
        Assert.DoesNotContain(Show(), l => l.StartsWith("Hot sale"));
        NoException();
    }

    [Fact]
    public void ClosingTheStartOfferShowsMoreGamesAndABrowsedOfferTheDailyBonus()
    {
        Saved("tur", 2);
        Saved("ftur", 1);
        Start();
        Run("tick 300");
        Assert.Contains(Show(), l => l.StartsWith("Hot sale set: "));
        Run("click HotPackMenuControl.Disable");
        Run("tick");
        Assert.DoesNotContain(Show(), l => l.StartsWith("Hot sale"));
        // Closing the start offer brings up the more-games popup and not the daily bonus.
        Assert.True(MenuControl.Instance.moreGameGalaxy.activeSelf);
        Assert.DoesNotContain(Show(), l => l.StartsWith("Day1"));

        Run("click MenuControl.OpenGalaxy");
        Run("click MenuControl.ShowInven");
        Run("click HotPackMenuControl.Previous");
        Run("click HotPackMenuControl.Disable");
        Run("tick");
        Assert.False(MenuControl.Instance.moreGameGalaxy.activeSelf);
        // Once the galaxy popup has been opened, closing an offer browsed from the menu opens the
        // daily bonus instead.
        Assert.Contains("Day1 reward: Coins", Show());
        NoException();
    }
}
