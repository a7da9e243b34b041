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
        // Home screen: a panel that slides in refreshes its saved-number label; the home strip
        // starts folded and refreshes the hero's figures as it unfolds.
        Wire.ClipsOf[typeof(UIMenuControl)] = "OnUi=0.3: 0 Change | OutUi=0.3: 0.3 EndOut";
        Wire.ClipsOf[typeof(infoGroundControl)] = "infoClose=0.3 | infoOpen=0.3: 0 ChangeText";
        Prefabs.PlayerPool();
        Resources.prefabs["tutorial"] = Prefabs.Asset(() => Wire.Make<TutorialMenu>("tutorial").gameObject);
        Resources.prefabs["HotSaleMenu"] = Prefabs.Asset(HotSale);
        Resources.prefabs["NameChange"] = Prefabs.Asset(() => new GameObject("NameChange").AddComponent<NameChange>().gameObject);
        for (int i = 1; i <= 3; i++) Resources.prefabs["Icon_vip" + i] = Prefabs.Asset(() => Scenes.Label(null, "Icon_vip" + i, "VIP " + i).gameObject);

        var systems = new GameObject("Systems");
        systems.AddComponent<StaminaControl>();
        systems.AddComponent<IapControl>();
        systems.AddComponent<PoolPlayer>();
        Prefabs.Gear(systems);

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
        var tower = menu.TowerPanel.AddComponent<TowerBase>();
        tower.listItemTower = new ListItemTower { itemTowers = Enumerable.Range(0, 10).Select(_ => new ItemTower()).ToArray() };
        // Level select: the level popup stays beside the map, over it and over the tower panel, both of
        // which open it; it holds the power-up choices. The ten stage buttons by slot ("Level1/levelControl.ClickMe"),
        // each with its lock; the world's star bar and its three chests.
        menu.popup.gameObject.AddComponent<PowerUpControl>();
        menu.popup.textMission[0].text = "Clear level.";
        for (int i = 0; i < menu.Slmap.lvControl.Length; i++)
        {
            var lv = menu.Slmap.lvControl[i];
            lv.index = i + 1;
            lv.name = lv.t.name = "Level" + (i + 1);
            lv.lockImg.name = "Lock" + (i + 1);
            lv.lockImg.AddComponent<Text>().text = "locked";
        }
        menu.Slmap.startStarUi.t.name = "Stars";
        for (int i = 0; i < 3; i++)
        {
            var box = menu.Slmap.startStarUi.boxStar[i];
            box.starNeed = 10 * (i + 1);
            box.t.name = "Chest" + (i + 1);
        }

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
        string[] about =
        {
            "Five swords fall across the whole view on every enemy below.",
            "A slam to the ground that strikes the enemies around the hero.",
            "A flying slash that cuts through every enemy ahead.",
            "Raises the damage of the hero's plain attacks.",
            "Raises the health that each Health upgrade gives.",
            "Raises the hero's chance of a critical hit."
        };
        for (int i = 0; i < 6; i++)
        {
            var k = skills.skillObj[i];
            k.name = skillNames[i];
            k.nameSkill = "Skill " + (i + 1);
            k.infor = about[i];
            k.isPassive = i >= 3;
            k.ValueOfSkill = i >= 3 ? "bonus" : "damage";
            k.dieukien = "Unlocks with the hero's level";
            k.value = Enumerable.Range(0, 21).Select(l => 5 + 5 * l).ToArray();
            k.countDown = Enumerable.Range(0, 21).Select(l => 12f - 0.25f * l).ToArray();
            k.FirstGold = 100; k.VPrice = 2; k.scalePrice = 1;
        }
        GearSkillsUpgrades(menu, skills, rows);

        Shop(menu);

        HomeScreen(menu);
        foreach (var go in new[] { menu.UpgradePanel, menu.SkillPanel, menu.infoPanel, menu.storePanel, menu.settingpanel,
            menu.TowerPanel, menu.sllv2, menu.sllv, menu.Black, menu.UIInventory, menu.quitObj, menu.ratenow, menu.rewaredObj,
            menu.EffXoay, menu.moreGameGalaxy })
            go.SetActive(false);
        foreach (var c in new Component[] { menu.popup, menu.outOff, menu.getToShop, menu.notiMode, menu.notiEndless,
            menu.Dailybonus, menu.spin, menu.vipUI, menu.rewaredGalaxy })
            c.gameObject.SetActive(false);
    }

    /// <summary>
    /// The store's tabs, each titled by its packs, its remove-ads offer and info popup (a pack's info button
    /// sets its text); seven days of daily bonus ("Day2/ItemDailyBonusControl.CollectedItem"); the wheel's six
    /// prizes; the three VIP cards ("Vip2/ItemVipUi.Clickme") and the expiry badge; the reward popup's slots;
    /// the sale-pack popup, a scene object of its own. Labels are named for what they show.
    /// </summary>
    static void Shop(MenuControl menu)
    {
        string[] tabs = { "Hot", "Bundle", "Gem", "Stamina", "PowerUp", "Gold", "Inventory", "Wing" };
        for (int i = 0; i < tabs.Length; i++)
        {
            menu.sto.panelList[i].name = "Store tab";
            menu.sto.panelList[i].AddComponent<Text>().text = tabs[i];
        }
        menu.sto.textPriceRemoveAds.transform.SetParent(menu.sto.removeads.transform, false);
        menu.sto.textPriceRemoveAds.name = "Remove ads";
        var info = menu.sto.InfoInShop.AddComponent<infoPackInventoryInShop>();
        Wire.Fill(info, 0);
        info.t.name = "Store info";
        int[] dayType = { 0, 1, 2, 3, 4, 0, 1 }, dayCount = { 500, 20, 20, 1, 1, 2000, 50 };
        for (int i = 0; i < 7; i++)
        {
            var d = menu.Dailybonus.listItem[i];
            d.indexTime = i + 1; d.TypeItem = dayType[i]; d.count = dayCount[i];
            d.name = d.TimeText.name = "Day" + (i + 1);
            d.NameItemText.name = d.name + " reward"; d.CountItem.name = d.name + " count";
        }
        int[] spinCount = { 20, 10, 2, 2, 2, 1 };
        for (int i = 0; i < 6; i++)
        {
            var item = menu.spin.listItem[i];
            Object.Destroy(item.spn.gameObject);
            item.idItem = i; item.count = spinCount[i]; item.spn = menu.spin;
            item.name = item.t.name = "Prize" + (i + 1);
        }
        for (int i = 0; i < 3; i++)
        {
            var v = menu.vipUI.listVip[i];
            v.vipinfo = (VipInfo)Resources.Load("Database/vip/vip" + (i + 1));
            v.price = 5 * (i + 1) - 0.01f;
            v.name = v.TextPrice.name = "Vip" + (i + 1);
        }
        menu.vipUI.img.t.name = "Vip expiry";
        for (int i = 0; i < menu.itemShop.Length; i++)
        {
            menu.itemShop[i].nameItem.name = "Reward" + (i + 1);
            menu.itemShop[i].countText.name = "Reward" + (i + 1) + " count";
        }
        GameScene.SalePopup();
    }

    /// <summary>The hot-sale offer: one preview a set (destroyer, green, purple, blue, as Init prices them).</summary>
    static GameObject HotSale()
    {
        var hot = Wire.Make<HotPackMenuControl>("HotSaleMenu");
        hot.listprice = new[] { "19.99", "19.99", "19.99", "19.99" };
        string[] sets = { "Destroyer", "Green", "Purple", "Blue" };
        for (int i = 0; i < 4; i++)
        {
            hot.Char[i].name = "Hot sale set";
            hot.Char[i].AddComponent<Text>().text = sets[i] + " set";
        }
        hot.price.name = "Hot sale price";
        return hot.gameObject;
    }

    /// <summary>
    /// The inventory's cells (a name under each icon), the two gear popups (the list piece's
    /// "inforGear" with a sell button, the worn piece's "inforInChar" without), the property rows
    /// and level badge they hide, a level sprite per skill, the Skills button's badge, and named
    /// labels for the hero's figures and the upgrade rows.
    /// </summary>
    static void GearSkillsUpgrades(MenuControl menu, SkillUIControl skills, ThanksUpgradeControl[] rows)
    {
        var ui = menu.gearUI;
        for (int i = 0; i < ui.itemImg.Length; i++) ui.itemText[i].transform.SetParent(ui.itemImg[i].transform, false);
        string[] figures = { "Attack", "Defence", "Health", "Crit", "CritDamage" };
        for (int i = 0; i < 5; i++) ui.infoText[i].name = figures[i];
        foreach (var info in new[] { ui.inforGear, ui.inforInChar })
        {
            info.lockSpr = new[] { new Sprite("locked"), new Sprite("unlocked") };
            info.propertiesText = Enumerable.Range(0, 3).Select(i =>
            {
                var row = new GameObject("property" + i);
                row.transform.SetParent(info.transform, false);
                var t = new GameObject("propertiesText" + i).AddComponent<Text>();
                t.transform.SetParent(row.transform, false);
                return t;
            }).ToArray();
            var badge = new GameObject("levelBadge");
            badge.transform.SetParent(info.transform, false);
            info.levelGearText.transform.SetParent(badge.transform, false);
        }
        Object.Destroy(ui.inforInChar.priceSellText.gameObject);
        ui.inforInChar.priceSellText = null;
        ui.inforGear.gameObject.SetActive(false);
        ui.inforInChar.gameObject.SetActive(false);

        var skillInfo = skills.inforControl;
        skillInfo.sprlvp = Enumerable.Range(0, 6).Select(i => new Sprite("lvp" + i)).ToArray();
        skillInfo.sprthislv = Enumerable.Range(0, 6).Select(i => new Sprite("thislv" + i)).ToArray();
        var go = new GameObject("SkillButton");
        go.transform.SetParent(menu.Cv1, false);
        var skillBt = go.AddComponent<SkillButton>();
        skillBt.skillUI = skills;
        Wire.Fill(skillBt, 0);
        skillBt.ObjCheck.SetActive(false);

        foreach (var row in rows)
        {
            row.name = row.nameThinks;
            row.currentText.name = row.nameThinks + " now"; row.targetText.name = row.nameThinks + " next";
            row.goldText.name = row.nameThinks + " price"; row.levelText.name = row.nameThinks + " level";
            row.AnimEff.SetActive(false);
        }
    }

    /// <summary>
    /// What the home screen's popups say and where they sit, the sign-in button's two faces, the hero's
    /// stage, and the tower panel that slides in and out (UIMenuControl) showing the stamina a run
    /// spends (textControl).
    /// </summary>
    static void HomeScreen(MenuControl menu)
    {
        Scenes.Label(menu.quitObj.transform, "QuitText", "Do you want to quit the game?");
        Scenes.Label(menu.ratenow.transform, "RateText", "Do you like the game? Rate us 5 stars!");
        Scenes.Label(menu.moreGameGalaxy.transform, "MoreGamesText", "More games for you: have a look!");
        // Popups of the second canvas: Back leaves them to their own buttons and does not ask to quit over them.
        foreach (var popup in new[] { menu.ratenow, menu.moreGameGalaxy, menu.rewaredGalaxy.gameObject })
            popup.transform.SetParent(menu.Cv2, false);
        menu.settingMenu.imgBt = new[] { new Sprite("Login"), new Sprite("Logout") };
        // The hero stands on a stage of his own, which ShowCharMenu and ShowCharInventory move.
        menu.pos.SetParent(new GameObject("HeroStage").transform, false);
        Wire.Fill(menu.TowerPanel.AddComponent<UIMenuControl>(), 0);
        var stamina = menu.TowerPanel.AddComponent<textControl>();
        stamina.value = "stamina";
        stamina.txt = Scenes.Label(menu.TowerPanel.transform, "TowerStamina", "");
    }

    /// <summary>The script's own object stands for the panel; the placeholder goes.</summary>
    static GameObject Same(GameObject placeholder, Component c)
    {
        Object.Destroy(placeholder);
        return c.gameObject;
    }
}
