using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu scene: the home screen with MenuControl and every panel and popup it reaches.
/// </summary>
public static class MenuScene
{
    static readonly (string key, int size)[] sizes =
    {
        ("MenuControl.TextGold", 1), ("MenuControl.TextGem", 1), ("MenuControl.TextStamina", 1),
        ("MenuControl.spriteItem", 10), ("MenuControl.itemShop", 6), ("MenuControl.sprTower", 2),
        ("StoreControl.panelList", 8), ("StoreControl.ButtonList", 8),
        ("SelectLevelControl.ListModeObj", 4), ("SelectLevelControl.lvControl", 10),
        ("SelectLevelControl.icSpr", 4), ("SelectLevelControl.nameString", 4),
        ("StartUiControl.boxStar", 3), ("BoxStartControl.spr", 2), ("bgUiSlmapControl.spr", 3),
        ("levelControl.StarImg", 3), ("levelControl.StarSpr", 2),
        ("PopUpSlLevelControl.starMission", 3), ("PopUpSlLevelControl.textMission", 3), ("PopUpSlLevelControl.spr", 4),
        ("PopUpSlLevelControl.textItemPowerUp", 4), ("PopUpSlLevelControl.textCountItem", 4), ("PopUpSlLevelControl.ImgEff", 4),
        ("PopUpSlLevelControl.sprFight", 2),
        ("SettingMenu.imgBt", 2),
        ("SkillUIControl.skillObj", 6), ("SkillObjControl.spr", 2),
        ("InfoSkillControl.LevelImg", 20), ("InfoSkillControl.plevel", 20), ("InfoSkillControl.thisLvel", 20),
        ("InfoSkillControl.sprlvp", 2), ("InfoSkillControl.sprthislv", 2),
        ("ThanksUpgradeControl.spr", 2),
        ("GearUIControl.slotImg", 5), ("GearUIControl.slotEmpty", 5), ("GearUIControl.slotLv", 5),
        ("GearUIControl.itemImg", 12), ("GearUIControl.itemText", 12), ("GearUIControl.infoText", 5), ("GearUIControl.tabs", 2),
        ("DailyBonusControl.listItem", 7), ("ItemDailyBonusControl.itemSpr", 38), ("ItemDailyBonusControl.khungSpr", 2),
        ("ItemDailyBonusControl.collectedSpr", 2),
        ("SpinControl.Itemspr", 6), ("SpinControl.listItem", 6),
        ("VipUIControl.listVip", 3), ("VipUIControl.sprVip", 3),
        ("HotPackMenuControl.listprice", 4), ("HotPackMenuControl.listspr", 4), ("HotPackMenuControl.Char", 4),
    };

    public static void Build()
    {
        foreach (var (key, size) in sizes) Wire.Sizes[key] = size;
        Wire.ClipsOf[typeof(UIMenuControl)] = "OnUi=0.3 | OutUi=0.3: 0.3 EndOut";
        Wire.ClipsOf[typeof(infoGroundControl)] = "infoOpen=0.3 | infoClose=0.3";
        Prefabs.PlayerPool();
        Resources.prefabs["tutorial"] = Prefabs.Asset(() => Wire.Make<TutorialMenu>("tutorial").gameObject);
        Resources.prefabs["HotSaleMenu"] = Prefabs.Asset(() => Wire.Make<HotPackMenuControl>("HotSaleMenu").gameObject);
        Resources.prefabs["NameChange"] = Prefabs.Empty("NameChange");
        for (int i = 1; i <= 3; i++) Resources.prefabs["Icon_vip" + i] = Prefabs.Empty("Icon_vip" + i);

        var systems = new GameObject("Systems");
        systems.AddComponent<StaminaControl>();
        systems.AddComponent<IapControl>();
        systems.AddComponent<PoolPlayer>();
        var gear = systems.AddComponent<CreateGearControl>();
        Wire.Sizes["CreateGearControl.ListImgWeapon"] = Wire.Sizes["CreateGearControl.ListImgHelmet"] = 15;
        Wire.Sizes["CreateGearControl.ListImgBody"] = Wire.Sizes["CreateGearControl.ListImgRing"] = 15;
        Wire.Sizes["CreateGearControl.ListImgWing"] = 3;
        Wire.Fill(gear, 0);
        gear.value = (ListValueGearProperties)Resources.Load("Database/gear");
        gear.ListNameWeapon = Names("Sword", 15); gear.ListNameHelmet = Names("Helmet", 15);
        gear.ListNameBody = Names("Armor", 15); gear.ListNameRing = Names("Ring", 15); gear.ListNameWing = Names("Wings", 3);

        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var menu = Wire.Make<MenuControl>("MenuControl");
        menu.came = cam;
        menu.baseGame = Prefabs.BaseGames;
        menu.pos.localPosition = new Vector3(0, 0, 0);
        menu.TextGold[0].name = "Gold"; menu.TextGem[0].name = "Gem"; menu.TextStamina[0].name = "Stamina";
        foreach (var item in menu.itemShop) item.transform.SetParent(menu.rewaredObj.transform, false);
        // Panels whose script is the panel itself.
        menu.UIInventory = Same(menu.UIInventory, menu.gearUI);
        menu.infoPanel = Same(menu.infoPanel, menu.profil);
        menu.settingpanel = Same(menu.settingpanel, menu.settingMenu);
        menu.storePanel = Same(menu.storePanel, menu.sto);
        menu.sllv = Same(menu.sllv, menu.Slmap);
        menu.Slmap.popUp = Same(menu.Slmap.popUp, menu.popup);
        menu.popup.transform.SetParent(menu.Slmap.transform, false);
        var tower = menu.TowerPanel.AddComponent<TowerBase>();
        tower.listItemTower = new ListItemTower { itemTowers = Enumerable.Range(0, 10).Select(_ => new ItemTower()).ToArray() };
        for (int i = 0; i < menu.Slmap.lvControl.Length; i++) menu.Slmap.lvControl[i].index = i + 1;

        // The stat upgrades, one row a stat, and the home button's badge.
        string[] stats = { "attacks", "shields", "healths", "critdamage" };
        var rows = stats.Select((n, i) =>
        {
            var row = Wire.Make<ThanksUpgradeControl>("Upgrade " + n, menu.UpgradePanel.transform);
            row.nameThinks = n; row.nameGA = n; row.baseGame = menu.baseGame[i];
            return row;
        }).ToArray();
        var upgradeBt = Wire.Make<UpgradeButton>("UpgradeButton", menu.Cv1);
        upgradeBt.upgradeItem = rows;
        upgradeBt.notiObj.SetActive(false);
        Wire.Make<DailyBonusButton>("DailyBonusButton", menu.Cv1).noti.SetActive(false);

        // The skills: three active, three passive; twenty levels each.
        var skills = Wire.Make<SkillUIControl>("SkillUI", menu.SkillPanel.transform);
        string[] skillNames = { "skill1", "skill2", "skill3", "Passiveskill1", "Passiveskill2", "Passiveskill3" };
        for (int i = 0; i < 6; i++)
        {
            var k = skills.skillObj[i];
            k.name = skillNames[i];
            k.nameSkill = "Skill " + (i + 1);
            k.isPassive = i >= 3;
            k.ValueOfSkill = i >= 3 ? "bonus" : "damage";
            k.dieukien = "Unlocks with the hero's level";
            k.value = Enumerable.Range(0, 21).Select(l => 5 + 5 * l).ToArray();
            k.countDown = Enumerable.Range(0, 21).Select(l => 12f - 0.25f * l).ToArray();
            k.FirstGold = 100; k.VPrice = 2; k.scalePrice = 1;
        }

        // Seven days of daily bonus; the wheel's six prizes; the three VIP cards.
        int[] dayType = { 0, 1, 2, 3, 4, 0, 1 }, dayCount = { 500, 20, 20, 1, 1, 2000, 50 };
        for (int i = 0; i < 7; i++)
        {
            var d = menu.Dailybonus.listItem[i];
            d.indexTime = i + 1; d.TypeItem = dayType[i]; d.count = dayCount[i];
        }
        int[] spinCount = { 10, 5, 1, 1, 1, 1 };
        for (int i = 0; i < 6; i++)
        {
            var item = menu.spin.listItem[i];
            item.idItem = i; item.count = spinCount[i]; item.spn = menu.spin;
        }
        for (int i = 0; i < 3; i++)
        {
            menu.vipUI.listVip[i].vipinfo = (VipInfo)Resources.Load("Database/vip/vip" + (i + 1));
            menu.vipUI.listVip[i].price = 5 * (i + 1) - 0.01f;
        }

        foreach (var go in new[] { menu.UpgradePanel, menu.SkillPanel, menu.infoPanel, menu.storePanel, menu.settingpanel,
            menu.TowerPanel, menu.sllv2, menu.sllv, menu.Black, menu.UIInventory, menu.quitObj, menu.ratenow, menu.rewaredObj,
            menu.EffXoay, menu.moreGameGalaxy })
            go.SetActive(false);
        foreach (var c in new Component[] { menu.popup, menu.outOff, menu.getToShop, menu.notiMode, menu.notiEndless,
            menu.Dailybonus, menu.spin, menu.vipUI, menu.rewaredGalaxy })
            c.gameObject.SetActive(false);
    }

    /// <summary>The script's own object stands for the panel; the placeholder goes.</summary>
    static GameObject Same(GameObject placeholder, Component c)
    {
        Object.Destroy(placeholder);
        return c.gameObject;
    }

    static string[] Names(string kind, int n) => Enumerable.Range(1, n).Select(i => kind + " " + i).ToArray();
}
