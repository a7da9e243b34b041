/*
 * Drives the menu's skill and stat upgrade screens through the MenuPlayerTest harness. Each test
 * seeds gold, gems or saved prefs, opens a screen with Run commands that name click targets, and
 * then checks the shown text and PlayerPrefs. Buying at a price the player cannot afford must show
 * "Not enough Coins!" and leave the level unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillUpgradeTests : MenuPlayerTest
{
    [Fact]
    public void SkillLevelsAreBoughtWithGoldOnceUnlocked()
    {
        Menu(250, 6);
        Run("click MenuControl.SkillBt false");
        Run("click SkillUIControl.clickinforSkill 2");
        Assert.Equal(("Skill 3", "Locked"), (Shown("NameSkill"), Shown("goldText")));
        // A locked skill spends nothing, so gold stays at 250.
        Run("click SkillUIControl.BuyGold");
        Assert.Equal("250", Shown("Gold"));

        Run("click SkillUIControl.clickinforSkill 1");
        Assert.Equal(("Lv.0", "100"), (Shown("Level"), Shown("goldText")));
        Run("click SkillUIControl.BuyGold");
        Run("click SkillUIControl.BuyGold");
        // Both buys cost 100, taking 250 to 50, and the next level's price of 300 makes the buy
        // below fail.
        Assert.Equal(("50", "Lv.2", "300"), (Shown("Gold"), Shown("Level"), Shown("goldText")));
        Assert.StartsWith("+10% damage /  Cooldown 11.75 s", Shown("CurrentText"));
        Assert.Equal((2, 10f, 11.75f), (PlayerPrefs.GetInt("skill2"), PlayerPrefs.GetFloat("skill2value"), PlayerPrefs.GetFloat("skill2countdown")));

        Run("click SkillUIControl.BuyGold");
        Assert.Equal(("Not enough Coins!", "50", "Lv.2"), (Shown("txt"), Shown("Gold"), Shown("Level")));
        NoException();
    }

    [Fact]
    public void OpeningTheSkillScreenKeepsTheCurrentLevelsBonus()
    {
        // Skill 2 is saved at level 2 and skill 3 is marked unlocked but has no level.
        Saved("skill2", 2); Saved("ulskill3", 1);
        Menu(0, 6);
        Run("click MenuControl.SkillBt false");
        // Opening the screen writes the saved level's bonus for skill 2 but creates no value key
        // for skill 3.
        Assert.Equal(10f, PlayerPrefs.GetFloat("skill2value"));
        Assert.False(PlayerPrefs.HasKey("skill3value"));
        NoException();
    }

    [Theory]
    [InlineData(100, true)]
    [InlineData(50, false)]
    public void BadgesShowWhenASkillOrAnUpgradeIsAffordable(float gold, bool shown)
    {
        // With 100 gold the badges show and with 50 they do not; either way, clicking each button
        // hides its badge.
        Menu(gold, 6);
        Run("tick");
        var skill = Engine.Behaviours().OfType<SkillButton>().Single();
        var upgrade = Engine.Behaviours().OfType<UpgradeButton>().Single();
        Assert.Equal((shown, shown), (skill.ObjCheck.activeSelf, upgrade.notiObj.activeSelf));

        Run("click SkillButton.CheckMe");
        Run("click UpgradeButton.CLickME");
        Assert.False(skill.ObjCheck.activeSelf || upgrade.notiObj.activeSelf);
        NoException();
    }

    [Fact]
    public void StatLevelsAreBoughtWithGoldAndTheHeroGetsStronger()
    {
        Menu(400, 0);
        Run("click MenuControl.InventoryBt false");
        int attack = Figure("Attack");
        Run("click MenuControl.UpgreadBt false");
        Run("tick");
        Assert.Equal(("Lv.1", "+ 0", "+ 3", "51"), (Shown("attacks level"), Shown("attacks now"), Shown("attacks next"), Shown("attacks price")));
        float damage = Hero.OriDamage;
        // Three levels take 400 gold to 33, so they cost 367 in all, starting from the shown price
        // of 51.
        for (int i = 0; i < 3; i++) Run("click attacks/ThanksUpgradeControl.ClickBuyGold");
        Assert.Equal(("33", "Lv.4", "+ 12"), (Shown("Gold"), Shown("attacks level"), Shown("attacks now")));
        // The saved value counts levels bought, so it reads 3 while the screen shows Lv.4.
        Assert.Equal(3f, PlayerPrefs.GetFloat("attacks"));
        Assert.Equal(damage + 12, Hero.OriDamage);

        Run("click attacks/ThanksUpgradeControl.ClickBuyGold");
        Assert.Equal(("Not enough Coins!", "Lv.4"), (Shown("txt"), Shown("attacks level")));
        Run("click OutOffGoldControl.NotNow");
        Run("click MenuControl.InventoryBt false");
        // The inventory's attack figure gains the same 12 as the hero's damage.
        Assert.Equal(attack + 12, Figure("Attack"));
        NoException();
    }

    [Fact]
    public void EveryFifthStatLevelCostsGems()
    {
        // A saved count of 4 puts shields at Lv.5, whose next level is priced in gems.
        PlayerPrefs.SetFloat("shields", 4); PlayerPrefs.SetFloat("gem", 15);
        Menu(100000, 0);
        Run("click MenuControl.UpgreadBt false");
        Run("tick");
        Assert.Equal("10", Shown("shields price"));
        // The home button's badge check reads the gold price and leaves the gem price to the row.
        Assert.True(Engine.Behaviours().OfType<ThanksUpgradeControl>().Single(r => r.nameThinks == "shields").checkLevel());
        Run("click shields/ThanksUpgradeControl.ClickBuyGold");
        // The 10-gem price takes 15 gems to 5 while gold stays at 100000, shown as 100.0K.
        Assert.Equal(("5", "100.0K", "Lv.6"), (Shown("Gem"), Shown("Gold"), Shown("shields level")));
        Assert.Equal(5f, PlayerPrefs.GetFloat("shields"));
        NoException();
    }
}
