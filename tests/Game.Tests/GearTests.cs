/*
 * Drives the menu's gear screens end to end: MenuPlayerTest saves gold, player level and gear
 * lists into PlayerPrefs, then starts the game and ticks it into the Menu. Each test then clicks
 * buttons by name and reads the results through Shown, Figure and the saved weapon list. TypeGear
 * 0 to 4 maps a piece to the weapon, helmet, body, ring or wing list, each stored as JSON under
 * list plus the slot name. Checks read PlayerPrefs again after each action, so they see what the
 * game saved rather than the test's own GearBase objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A player past the tutorial on the menu, with saved gold, level and gear.</summary>
public abstract class MenuPlayerTest : GameTest
{
    /// <summary>
    /// Builds an unsaved piece with speed 1 and TypeRate 76, the same rate the game's first sword
    /// has. The level argument sets both levelGear and valueUpgrade, so G(1, 0, 50, true, 20) is a
    /// worn helmet already at level 20.
    /// </summary>
    protected static GearBase G(int type, int image, float value, bool worn = false, int level = 0) => new GearBase
    { TypeGear = type, indexImage = image, OriValue = value, speedUpgrade = 1, TypeRate = 76, isSelect = worn, levelGear = level, valueUpgrade = level };

    /// <summary>
    /// With no gear given, no list key is written, and the game's own start-up lists apply. With
    /// any gear given, all five lists are written, and a slot with no piece of its type gets an
    /// empty list.
    /// </summary>
    protected void Menu(float gold, int level, params GearBase[] gear)
    {
        Saved("tur", 1); Saved("ftur", 1); Saved("levelnv", level);
        PlayerPrefs.SetFloat("gold", gold);
        string[] slots = { "weapon", "helmet", "body", "ring", "wing" };
        for (int t = 0; t < 5 && gear.Length > 0; t++)
            PlayerPrefs.SetString("list" + slots[t], "{\"list" + slots[t] + "\":" + JsonUtility.ToJson(gear.Where(g => g.TypeGear == t).ToList()) + "}");
        // Save comes before Start so the values are in the file the game starts from. This also
        // saves keys a test set before calling Menu, as the sale check does with selectmap.
        PlayerPrefs.Save();
        Start();
        Run("tick 300");
    }

    /// <summary>
    /// Reads a stat label as a whole number, dropping a trailing percent sign, so "25%" gives 25. A
    /// label that is not shown gives null, and TrimEnd then throws.
    /// </summary>
    protected int Figure(string name) => int.Parse(Shown(name).TrimEnd('%'));
    /// <summary>
    /// Parsed anew from PlayerPrefs at every use, so it always reflects the weapon list as last
    /// saved.
    /// </summary>
    protected static ListWeapon Weapons => JsonUtility.FromJson<ListWeapon>(PlayerPrefs.GetString("listweapon"));
}

public class GearTests : MenuPlayerTest
{
    [Fact]
    public void NewPlayerOwnsAndWearsTheFirstSwordAtEveryStart()
    {
        // No gear is given, so the sword checked here is the one the game creates for a new
        // player.
        Menu(0, 0);
        GearBase first = Weapons.listweapon.Single();
        Assert.True(first.isSelect);
        Assert.Equal((1, 76f, 0), (first.indexImage, first.TypeRate, first.levelGear));
        Assert.Equal(1, PlayerPrefs.GetInt("indexweapon"));
        Run("click MenuControl.InventoryBt false");
        Run("click GearUIControl.ClickSlot 0");
        Assert.Equal("Sword 2", Shown("NameGearText"));
        Assert.Equal("<color=#64bc50>Rare I</color>", Shown("TypeText"));

        // A second start on the same prefs file must leave the list exactly as it was rather than
        // add another sword.
        string saved = PlayerPrefs.GetString("listweapon");
        Start();
        Run("tick 300");
        Assert.Equal(saved, PlayerPrefs.GetString("listweapon"));
        Assert.Equal(1, PlayerControl.Instance.wp.indexImage);
        NoException();
    }

    [Fact]
    public void APieceIsComparedWithTheWornOne()
    {
        // Only unworn pieces are listed: images 0 and 2 show as Sword 1 and Sword 3. Each value is
        // compared with the worn 20, so 10 shows -10.00 and 30 shows +10.00.
        Menu(0, 0, G(0, 1, 20, true), G(0, 0, 10), G(0, 2, 30));
        Run("click MenuControl.InventoryBt false");
        Assert.Equal(("Sword 1", "Sword 3"), (Shown("itemText0"), Shown("itemText1")));

        Run("click GearUIControl.ClickItem 0");
        Assert.Equal("10.00   <color=red> (-10.00)<sprite=7></color>", Shown("valueText"));
        Assert.Equal("(-19<sprite=0>)", Shown("priceUpgradeText"));
        Assert.Equal("(+1<sprite=1>)", Shown("priceSellText"));
        Run("click GearUIControl.ClickItem 1");
        Assert.Equal("30.00   <color=green> (+10.00)<sprite=6></color>", Shown("valueText"));
        NoException();
    }

    [Fact]
    public void WearingAndTakingOffGearMovesItsBonusToAndFromTheHero()
    {
        Menu(0, 0, G(0, 1, 20, true), G(0, 2, 30), G(1, 0, 50), G(3, 0, 40));
        Run("click MenuControl.InventoryBt false");
        int attack = Figure("Attack"), health = Figure("Health"), critDamage = Figure("CritDamage");

        // Item 0 is the 30 sword. Wearing it over the 20 sword adds 10 attack and sends the old
        // sword, image 1, back to the list as Sword 2; indexweapon follows the worn piece's image.
        Run("click GearUIControl.ClickItem 0");
        Run("click inforGear/InfoGearUIControl.Equid");
        Assert.Equal(attack + 10, Figure("Attack"));
        Assert.Equal("Sword 2", Shown("itemText0"));
        Assert.Equal(2, Weapons.listweapon.Single(g => g.isSelect).indexImage);
        Assert.Equal(2, PlayerPrefs.GetInt("indexweapon"));

        Run("click GearUIControl.OpenHelmetPopUp");
        Run("click GearUIControl.ClickItem 0");
        Run("click inforGear/InfoGearUIControl.Equid");
        Assert.Equal(health + 50, Figure("Health"));
        // The only helmet is now worn, so its list is empty.
        Assert.Null(Shown("itemText0"));

        Run("click GearUIControl.ClickSlot 1");
        Run("click inforInChar/InfoGearUIControl.Remove");
        Assert.Equal(health, Figure("Health"));
        Assert.Equal("Helmet 1", Shown("itemText0"));
        // After removal the index reads 100, the same value the wing check reads when no wing was
        // worn.
        Assert.Equal(100, PlayerPrefs.GetInt("indexhelmet"));
        Assert.Null(PlayerControl.Instance.hm);

        // A ring's main value is crit damage.
        Run("click GearUIControl.OpenRingopUp");
        Run("click GearUIControl.ClickItem 0");
        Run("click inforGear/InfoGearUIControl.Equid");
        Assert.Equal(critDamage + 40, Figure("CritDamage"));
        NoException();
    }

    [Theory]
    [InlineData(14, false)]
    [InlineData(15, true)]
    public void WingsAreWornFromLevel15(int level, bool worn)
    {
        // Wings are type 4. At level 14, Equid shows the notice and changes neither attack nor
        // indexwing, which then reads the default 100 passed for a key never written.
        Menu(0, level, G(0, 1, 20, true), G(4, 0, 15));
        Run("click MenuControl.CustomerBt false");
        int attack = Figure("Attack");
        Run("click GearUIControl.ClickItem 0");
        Run("click inforGear/InfoGearUIControl.Equid");

        Assert.Equal(worn ? null : "Wings unlock at level 15!", Shown("txt"));
        Assert.Equal(worn ? attack + 15 : attack, Figure("Attack"));
        Assert.Equal(worn ? 0 : 100, PlayerPrefs.GetInt("indexwing", 100));
        NoException();
    }

    [Fact]
    public void SellingGivesGemsButALockedPieceStays()
    {
        Menu(0, 0, G(0, 1, 20, true), G(0, 0, 10), G(0, 2, 30));
        Run("click MenuControl.InventoryBt false");
        Run("click GearUIControl.ClickItem 0");
        // While locked, the image-0 sword survives Sell and gems stay 0. Unlocked again, the same
        // Sell pays 1 gem and removes it, leaving images 1 and 2 in order.
        Run("click inforGear/InfoGearUIControl.LockG");
        Run("click inforGear/InfoGearUIControl.Sell");
        Assert.Equal("0", Shown("Gem"));
        Assert.True(Weapons.listweapon.Single(g => g.indexImage == 0).isLock);

        Run("click inforGear/InfoGearUIControl.LockG");
        Run("click inforGear/InfoGearUIControl.Sell");
        Assert.Equal(("1", "Gems", "1"), (Shown("Gem"), Shown("Reward1"), Shown("Reward1 count")));
        Assert.Equal(1f, PlayerPrefs.GetFloat("gem"));
        Assert.Equal("Sword 3", Shown("itemText0"));
        Assert.Equal(new[] { 1, 2 }, Weapons.listweapon.Select(g => g.indexImage));
        NoException();
    }

    [Fact]
    public void UpgradingGearCostsGoldUntilLevel20()
    {
        // The 400 gold covers two upgrades. The unworn Sword 1 costs 19 (400 to 381, value 10 to
        // 11), and the worn sword costs 326 (381 to 55, attack +1), leaving too little for the
        // next.
        Menu(400, 0, G(0, 1, 20, true), G(0, 0, 10), G(1, 0, 50, true, 20));
        Run("click MenuControl.InventoryBt false");
        int attack = Figure("Attack");
        Run("click GearUIControl.ClickItem 0");
        Run("click inforGear/InfoGearUIControl.Upgrade");
        Assert.Equal(("381", "Sword 1 +1"), (Shown("Gold"), Shown("itemText0")));
        Assert.StartsWith("11.00", Shown("valueText"));

        Run("click GearUIControl.ClickSlot 0");
        Run("click inforInChar/InfoGearUIControl.UpgradeInchar");
        Assert.Equal(("55", "1", attack + 1), (Shown("Gold"), Shown("levelGearText"), Figure("Attack")));
        Assert.Equal(new[] { 1, 1 }, Weapons.listweapon.Select(g => g.levelGear));

        // Short of gold: the out-of-gold popup, nothing bought.
        Run("click inforInChar/InfoGearUIControl.UpgradeInchar");
        Assert.Equal(("Not enough Coins!", "55"), (Shown("txt"), Shown("Gold")));
        Run("click OutOffGoldControl.NotNow");

        // At level 20 the price reads (Max) and nothing happens.
        Run("click GearUIControl.ClickSlot 1");
        // Slot 1 holds the helmet created at level 20, so the price reads (Max) and Upgrade brings
        // neither a popup nor a level change.
        Assert.Equal("(Max)", Shown("priceUpgradeText"));
        Run("click inforInChar/InfoGearUIControl.UpgradeInchar");
        Assert.Null(Shown("txt"));
        Assert.Equal("20", Shown("levelGearText"));
        NoException();
    }

    [Fact]
    public void ALevelOffersTheMissingPieceOfAHalfWornSetAndOnlyAPaidBuyGrantsIt()
    {
        // Menu saves these along with the gear, so the game opens with level 1-1 open and
        // selected.
        Saved("unlocklevelnormal", 1);
        PlayerPrefs.SetString("selectmap", "mapnormal1");
        // A worn sword and helmet but no body piece; the level then offers the body piece Armor 1.
        Menu(0, 0, G(0, 0, 20, true), G(1, 1, 50, true));
        Run("click MenuControl.Campain false");
        Run("click Level1/levelControl.ClickMe");
        Run("click SelectLevelControl.Play true");
        Run("tick 300");
        Assert.Equal(("Armor 1", "x1", "BUY"), (Shown("Sale"), Shown("Sale count"), Shown("buyBt")));

        // FakeStore declines this purchase, so nothing is granted and the offer stays.
        // ApproveNextPurchase lets the next Buy through, which adds the armor to the body list and
        // hides the button.
        Run("click SaleInventoryIngame.Buy");
        Assert.Contains("log: OnPurchaseFailed: FAIL. Product: 'salearmor1', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal(("Armor 1", "BUY"), (Shown("Sale"), Shown("buyBt")));
        Assert.Empty(AddGearControl.ListOf(2));

        UnityEngine.Purchasing.FakeStore.ApproveNextPurchase();
        Run("click SaleInventoryIngame.Buy");
        Assert.Equal(0, JsonUtility.FromJson<ListBody>(PlayerPrefs.GetString("listbody")).listbody.Single().indexImage);
        Assert.Equal(("Armor 1", "x1", null), (Shown("Sale"), Shown("Sale count"), Shown("buyBt")));
        NoException();
    }
}
