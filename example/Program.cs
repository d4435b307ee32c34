// The start: does the engine's part, loads the tower, shows a floor's HUD and presses its buttons.
using System;
using UI;
using UnityEngine;

// The server stub answers every tower request from these fields, so they are set before
// Initialize; a monsterId above zero means a monster stands on floor 101.
GameServer server = GameServer.inst;
UIManager ui = UIManager.inst;
server.towerId = 101;
server.monsterId = 101;
server.monsterName = "Stone Golem";
server.capacity = 750;
server.maxCapacity = 1000;
server.winNextBattle = true;
// Portrait 1 resolves to "Portrait/player_portrait_1" through UserData.PortraitIconPath, and the
// dragon level is what the attack popup reports.
PlayerData.inst.userData.portrait = 1;
PlayerData.inst.dragonData = new DB.DragonData { Level = 12 };
// Row 1 holds 12345 tower coins, and ItemBag sums every row with this item id.
DB.DBManager.inst.DB_Item.Update(1, "item_magic_tower_coin_1", 12345);

MerlinTowerPayload.Instance.Initialize();
MerlinFloorHud hud = Engine.Build<MerlinFloorHud>();
hud.OnShow();
Engine.Frame(0.1f);
ShowFloor();

// Each pass attacks, confirms the march, reads the result popup and climbs. The loop ends once a
// toast is set, which the tests expect on reaching the top floor.
while (ui.toast.text == null)
{
    hud.OnButtonAttackClicked();
    ((MerlinTowerMarchAllocDlg.Parameter)ui.openedParam).confirmCallback(null, false);
    Engine.Frame(0.1f);
    MerlinTowerAttackShowPopup.Parameter result = (MerlinTowerAttackShowPopup.Parameter)ui.openedParam;
    Console.WriteLine(ui.openedPath + ": win " + result.isWin + ", " + result.para.targetName + ", dragon level " + result.para.dragon.level + ", troops " + result.para.troops["troops"]);
    ShowFloor();
    // The server refuses a climb while monsterId is above zero. A won battle sets it to 0, and a
    // climb then puts a new monster on the new floor.
    hud.OnButtonGoUpstairClicked();
    ShowFloor();
}
Console.WriteLine("toast: " + ui.toast.text);

// A second coin row adds 1000, so the count becomes 13345.
DB.DBManager.inst.DB_Item.Update(2, "item_magic_tower_coin_1", 1000);
// This changes only on the server; the benefit purchase's answer carries it into UserData.
server.capacity = 900;
MerlinTowerPayload.Instance.SendBuyBenefitRequest(4);
// A full second passes, so Oscillator's secondEvent fires.
Engine.Frame(1f);
ShowFloor();

foreach (Action press in new Action[] { hud.OnButtonSettingClicked, hud.OnButtonBuyBenefitClicked, hud.OnButtonViewBenefitClicked, hud.OnButtonExchangeShopClick, hud.OnPlayerInfoClicked })
{
    press();
    Console.WriteLine("opened " + ui.openedPath + (ui.openedParam is MerlinTowerBuffStorePopup.Parameter store ? " layer " + store.layer
        : ui.openedParam is DungeonAncientStoreDialog.Parameter shop ? " " + shop.group + " " + shop.currency : ""));
}

hud.OnButtonEnterKingdomClicked();
MessageBoxWith2Buttons.Parameter box = (MessageBoxWith2Buttons.Parameter)ui.openedParam;
Console.WriteLine(box.title + " | " + box.content + " | " + box.yes + " / " + box.no);
box.yesCallback();
Console.WriteLine("tower shown " + Shown("_merlinTowerSystem") + ", cloud covering " + ui.Cloud.covered);
hud.OnHide();

void ShowFloor()
{
    Console.WriteLine(Text("_labelFloorNumber") + " | " + Text("_labelMineLevel") + " | coins " + Text("_labelCurrencyCount") + " | troops " + Text("_totalTroop")
        + " " + Engine.Field<UISlider>(hud, "_slider").value + " " + Text("_troopPercent") + " | portrait " + Engine.Field<UITexture>(hud, "_playerIcon").mainTexture.name);
    Console.WriteLine("monster " + Shown("_rootMonster") + ", attack " + Shown("_buttonAttack") + ", climb " + Shown("_rootGoUpstair")
        + ", mines " + Shown("_rootEnterKingdom") + ", red tip " + Shown("_redTip"));
}

string Text(string label)
{
    return Engine.Field<UILabel>(hud, label).text;
}

// A part may be stored as a GameObject or as a component; either way the activeSelf of its own
// game object is read.
bool Shown(string part)
{
    object field = Engine.Field<object>(hud, part);
    return (field as GameObject ?? ((Component)field).gameObject).activeSelf;
}
