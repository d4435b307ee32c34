/*
 * xUnit tests that drive the floor HUD against the in-process GameServer. Each test seeds the
 * server and the shared singletons, loads the tower state and builds the HUD. It then reads the
 * HUD's labels and active parts through reflection. The singletons outlive each test, so Show
 * resets them, and Dispose hides the HUD when a test ends. Several expected strings come from the
 * config and localization files.
 */
using System;
using UI;
using UnityEngine;
using Xunit;

public class MerlinFloorHudTests : IDisposable
{
    /// <summary>
    /// The item the HUD counts as coins and the exchange shop expects as its currency.
    /// </summary>
    private const string Coin = "item_magic_tower_coin_1";
    private readonly GameServer _server = GameServer.inst;
    private readonly UIManager _ui = UIManager.inst;
    private MerlinFloorHud _hud;

    public void Dispose()
    {
        if (_hud != null)
        {
            _hud.OnHide();
        }
    }

    private void Show(int towerId, bool monster)
    {
        // Show can run several times in one test, so the previous HUD is hidden before a new one
        // is built.
        Dispose();
        PlayerData.inst.userData.portrait = 1;
        PlayerData.inst.dragonData = new DB.DragonData { Level = 12 };
        DB.DBManager.inst.DB_Item.Update(1, Coin, 12345);
        // Row 2 is removed because a test adds it, so every test starts from 12345 coins.
        DB.DBManager.inst.DB_Item.datas.Remove(2);
        _ui.dialogs.Clear();
        _ui.toast.text = null;
        _server.towerId = towerId;
        // A standing monster's id equals the tower id, matching what a climb sets on the server.
        _server.monsterId = monster ? towerId : 0;
        _server.monsterName = "Golem";
        _server.capacity = 750;
        _server.maxCapacity = 1000;
        _server.winNextBattle = true;
        _server.boughtLevels.Clear();
        // The state must be loaded before the HUD is built and shown, so that it reads this floor.
        MerlinTowerPayload.Instance.Initialize();
        _hud = Engine.Build<MerlinFloorHud>();
        _hud.OnShow();
        Engine.Frame(0.1f);
    }

    private string Text(string label)
    {
        return Engine.Field<UILabel>(_hud, label).text;
    }

    private bool Shown(string part)
    {
        object field = Engine.Field<object>(_hud, part);
        return (field as GameObject ?? ((Component)field).gameObject).activeSelf;
    }

    private bool MonsterShown()
    {
        return Shown("_rootMonster") && Shown("_buttonAttack");
    }

    [Fact]
    public void ShowFloor()
    {
        Show(101, true);
        // 750 of 1000 troops reads as 75%, and the slider as 0.75.
        Assert.Equal("Floor 1 12,345 750/1000 75%", Text("_labelFloorNumber") + " " + Text("_labelCurrencyCount") + " " + Text("_totalTroop") + " " + Text("_troopPercent"));
        Assert.Equal(0.75f, Engine.Field<UISlider>(_hud, "_slider").value);
        Assert.Equal("Portrait/player_portrait_1", Engine.Field<UITexture>(_hud, "_playerIcon").mainTexture.name);
        Assert.True(MonsterShown());
        Assert.False(Shown("_rootGoUpstair") || Shown("_rootEnterKingdom"));

        Show(102, false);
        Assert.Equal("Mines Lv.1", Text("_labelMineLevel"));
        Assert.False(Shown("_rootMonster") || Shown("_buttonAttack"));
        Assert.True(Shown("_rootGoUpstair") && Shown("_rootEnterKingdom"));

        // The tests treat 104 as the top floor, so no climb is offered there.
        Show(104, false);
        Assert.False(Shown("_rootGoUpstair"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Attack(bool win)
    {
        Show(102, true);
        // Set after Show, so only the challenge's answer carries this outcome.
        _server.winNextBattle = win;
        _hud.OnButtonAttackClicked();
        Assert.Equal("sfx_dragon_knight_battle_room", AudioManager.Instance.playingSound);
        ((MerlinTowerMarchAllocDlg.Parameter)_ui.openedParam).confirmCallback(null, false);
        Engine.Frame(0.1f);

        MerlinTowerAttackShowPopup.Parameter result = (MerlinTowerAttackShowPopup.Parameter)_ui.openedParam;
        Assert.Equal("MerlinTower/MerlinTowerAttackShowPopup", _ui.openedPath);
        // The march dialog is off the stack once the result popup opens.
        Assert.Empty(_ui.dialogs);
        Assert.Equal(win, result.isWin);
        Assert.Equal("Golem", result.para.targetName);
        Assert.Equal(12, result.para.dragon.level);
        // A win sets the server's monsterId to 0, so the monster parts hide and climbing appears.
        // A loss keeps the monster.
        Assert.Equal(!win, MonsterShown());
        Assert.Equal(win, Shown("_rootGoUpstair"));
    }

    [Fact]
    public void Attack_Refused_OpensNoPopup()
    {
        // With no monster, the server refuses the challenge, so the march dialog stays the last
        // opened screen and stays on the stack.
        Show(102, false);
        _hud.OnButtonAttackClicked();
        ((MerlinTowerMarchAllocDlg.Parameter)_ui.openedParam).confirmCallback(null, false);
        Engine.Frame(0.1f);
        Assert.Equal("MerlinTower/MerlinTowerMarchAllocDlg", _ui.openedPath);
        Assert.Single(_ui.dialogs);
    }

    [Fact]
    public void Climb()
    {
        Show(102, false);
        _hud.OnButtonGoUpstairClicked();
        // Climbing from 102 lands on floor 3 at mine level 2. The server gives the new floor a
        // monster.
        Assert.Equal("Floor 3 Mines Lv.2", Text("_labelFloorNumber") + " " + Text("_labelMineLevel"));
        Assert.True(MonsterShown());
        Assert.Null(_ui.toast.text);
    }

    [Fact]
    public void Climb_TopFloor_ShowsToast()
    {
        Show(103, false);
        _hud.OnButtonGoUpstairClicked();
        Assert.Equal("Floor 4", Text("_labelFloorNumber"));
        Assert.NotNull(_ui.toast.text);

        // towerId staying 104 after this shows that no climb reached the server, though the server
        // would accept one with monsterId 0.
        _ui.toast.text = null;
        _server.monsterId = 0;
        _hud.OnButtonGoUpstairClicked();
        Assert.NotNull(_ui.toast.text);
        Assert.Equal(104, _server.towerId);
    }

    [Fact]
    public void Climb_Refused_ChangesNothing()
    {
        // With a monster standing, the server refuses the climb, so the floor and all parts stay
        // as they were.
        Show(102, true);
        _hud.OnButtonGoUpstairClicked();
        Assert.Equal("Floor 2", Text("_labelFloorNumber"));
        Assert.True(Shown("_rootEnterKingdom") && MonsterShown());
    }

    [Fact]
    public void EnterKingdom()
    {
        Show(102, false);
        _hud.OnButtonEnterKingdomClicked();
        MessageBoxWith2Buttons.Parameter box = (MessageBoxWith2Buttons.Parameter)_ui.openedParam;
        Assert.Equal("Mines Lv.1|Leave the tower for the mines? They yield 18K coins an hour.|YES|NO", box.title + "|" + box.content + "|" + box.yes + "|" + box.no);
        box.yesCallback();
        Assert.False(Shown("_merlinTowerSystem") || _ui.Cloud.covered);
    }

    [Fact]
    public void FormatShortThousands()
    {
        // Covers both sides of each threshold: 999 stays plain, 18000 becomes 18K and 2500000
        // becomes 2.5M.
        Assert.Equal("999 18K 2.5M", Utils.FormatShortThousands(999) + " " + Utils.FormatShortThousands(18000) + " " + Utils.FormatShortThousands(2500000));
    }

    [Fact]
    public void LinkedScreens()
    {
        Show(103, false);
        string opened = "";
        foreach (Action press in new Action[] { _hud.OnButtonSettingClicked, _hud.OnButtonBuyBenefitClicked, _hud.OnButtonViewBenefitClicked, _hud.OnButtonExchangeShopClick, _hud.OnPlayerInfoClicked })
        {
            press();
            // A store popup adds its layer, and the shop dialog adds its group and currency. Floor
            // 103 gives layer 3.
            opened += _ui.openedPath + (_ui.openedParam is MerlinTowerBuffStorePopup.Parameter store ? store.layer : _ui.openedParam is DungeonAncientStoreDialog.Parameter shop ? shop.group + shop.currency : null) + " ";
        }
        Assert.Equal("MerlinTower/MerlinTowerSettingPopup MerlinTower/MerlinTowerBuffStorePopup3 MerlinTower/MerlinTowerViewBenefitsPopup "
            + "DragonKnight/DungeonAncientStoreDialogmagic_tower_shopitem_magic_tower_coin_1 PlayerProfile/PlayerProfileDlg ", opened);
    }

    [Fact]
    public void RedTip_FollowsFloorBelowWhileMonsterStands()
    {
        Show(101, true);
        // A full second makes Oscillator fire. On floor 101 with the monster standing and nothing
        // bought, the tip shows, and buying layer 1 hides it.
        Engine.Frame(1f);
        Assert.True(Shown("_redTip"));
        MerlinTowerPayload.Instance.SendBuyBenefitRequest(1);
        Engine.Frame(1f);
        Assert.False(Shown("_redTip"));

        Show(102, true);
        _server.capacity = 900;
        MerlinTowerPayload.Instance.SendBuyBenefitRequest(1);
        // The purchase's answer carries the new capacity, so the labels read 900/1000 and 90%
        // before any frame.
        Assert.Equal("900/1000 90%", Text("_totalTroop") + " " + Text("_troopPercent"));
        Engine.Frame(1f);
        Assert.False(Shown("_redTip"));

        // With the monster cleared on 102, the tip follows level 2, which is not bought, so it
        // shows again.
        _server.monsterId = 0;
        MerlinTowerPayload.Instance.Initialize();
        Engine.Frame(1f);
        Assert.True(Shown("_redTip"));
    }

    [Fact]
    public void CoinsFollowItems_OnHideUndoesAll()
    {
        Show(102, true);
        // Row 2 adds 1000 coins, so onDataChanged refreshes the label to 13,345 at once.
        DB.DBManager.inst.DB_Item.Update(2, Coin, 1000);
        Assert.Equal("13,345", Text("_labelCurrencyCount"));

        // After OnHide, no later challenge, climb, purchase, item change or frame reaches the HUD.
        // Its labels, monster model, red tip and the last opened popup all keep their earlier
        // state.
        _hud.OnHide();
        Engine.Frame(0.1f);
        string popup = _ui.openedPath;
        _server.capacity = 900;
        MerlinTowerPayload.Instance.SendChallengeTowerRequest(102);
        MerlinTowerPayload.Instance.SendClaimbTowerRequest(103, null, false);
        MerlinTowerPayload.Instance.SendBuyBenefitRequest(1);
        DB.DBManager.inst.DB_Item.Update(2, Coin, 1);
        Engine.Frame(1f);
        Assert.Equal(0, Engine.Field<Transform>(_hud, "_transformMonster").childCount);
        Assert.Equal(popup, _ui.openedPath);
        Assert.Equal("Floor 2 13,345 750/1000", Text("_labelFloorNumber") + " " + Text("_labelCurrencyCount") + " " + Text("_totalTroop"));
        Assert.True(Shown("_redTip"));
    }
}
