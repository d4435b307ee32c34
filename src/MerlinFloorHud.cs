/*
 * Drives the heads-up dialog for the player's current floor of the magic tower. It shows the floor
 * and mine labels, the coin count, troop capacity and a 3D monster model lined up with a UI
 * anchor. Buttons open popups and dialogs or send climb and challenge requests through
 * MerlinTowerPayload. OnShow subscribes to item changes, the per-second tick, server responses and
 * buff purchases, and OnHide removes the same subscriptions. Challenge responses only set flags,
 * which Update turns into a UI refresh and then the battle-result flow: ShowBattleResult reads the
 * payload and ShowAnimation opens the attack-show popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UI;
using UnityEngine;

public class MerlinFloorHud : Dialog
{
    [SerializeField]
    private MerlinTowerSystem _merlinTowerSystem;
    [SerializeField]
    private UILabel _labelMineLevel;
    [SerializeField]
    private UILabel _labelFloorNumber;
    [SerializeField]
    private float _monsterDistance = 10f;
    [SerializeField]
    private UIButton _buttonViewBenefit;
    [SerializeField]
    private UIButton _buttonBuyBenefit;
    [SerializeField]
    private GameObject _rootGoUpstair;
    [SerializeField]
    private GameObject _rootEnterKingdom;
    [SerializeField]
    private UIButton _buttonAttack;
    [SerializeField]
    private GameObject _rootMonster;
    [SerializeField]
    private Transform _transformMonsterInUI;
    [SerializeField]
    private Transform _transformMonster;
    [SerializeField]
    private Camera _monsterCamera;
    [SerializeField]
    private UnityEngine.Camera _uiCamera;
    [SerializeField]
    private UILabel _labelCurrencyCount;
    [SerializeField]
    private GameObject _redTip;
    [SerializeField]
    private MerlinFloorAnimation _floorAnimation;
    [SerializeField]
    private UITexture _playerIcon;
    [SerializeField]
    private UILabel _totalTroop;
    [SerializeField]
    private UILabel _troopPercent;
    [SerializeField]
    private UISlider _slider;

    /// <summary>
    /// Set by OnShow and by successful challenge responses, then consumed once by Update so the
    /// refresh runs on the main loop.
    /// </summary>
    private bool _uiDirty;
    private bool _needShowBattleResult;
    /// <summary>
    /// These fields hold pieces of the last battle payload and persist between battles until
    /// ShowBattleResult overwrites them.
    /// </summary>
    private Hashtable troops;
    private long monsterId;
    private string monsterName;
    private MagicTowerMonsterInfo monsterInfo;
    private Hashtable _warReportDetail;
    private bool _isWin;

    /// <summary>
    /// Reads through the payload singleton on every access, so it always returns the payload's
    /// current user data.
    /// </summary>
    private UserMerlinTowerData TowerData
    {
        get
        {
            return MerlinTowerPayload.Instance.UserData;
        }
    }

    /// <summary>
    /// Within one frame the UI refresh runs before the battle result, so the result popup opens
    /// over an up-to-date floor view.
    /// </summary>
    protected void Update()
    {
        if (_uiDirty)
        {
            // Each flag is cleared before its work runs, so the same request is handled only once.
            _uiDirty = false;
            UpdateUI();
        }

        if (_needShowBattleResult)
        {
            _needShowBattleResult = false;
            ShowBattleResult();
        }
    }

    /// <summary>
    /// The sentinel values make the first call load the icon unless the user data happens to match
    /// them.
    /// </summary>
    private long _LastPortrait = -1;
    private string _LastIcon = string.Empty;
    //为PLAYER_PORTRAIT_ICON提供支持.
    private void UpdatePlayerPortrait()
    {
        // The icon is requested again only when the portrait id or icon string changed since the
        // last load.
        if (_LastPortrait != PlayerData.inst.userData.portrait || _LastIcon != PlayerData.inst.userData.Icon)
        {
            CustomIconLoader.Instance.requestCustomIcon(_playerIcon, PlayerData.inst.userData.PortraitIconPath, PlayerData.inst.userData.Icon, false);
            _LastPortrait = PlayerData.inst.userData.portrait;
            _LastIcon = PlayerData.inst.userData.Icon;
        }
    }

    private void UpdatePlayerInfo()
    {
        UpdatePlayerPortrait();
        _totalTroop.text = string.Format("{0}/{1}", TowerData.capacity.ToString(), TowerData.maxCapacity.ToString());
        // Capacity over maximum gives the slider fill in the 0 to 1 range, e.g. 450 of 600 gives
        // 0.75, shown as "75%"; 1 of 3 rounds to about 33.33%.
        float percent = TowerData.capacity * 1f / TowerData.maxCapacity;
        _slider.value = percent;
        _troopPercent.text = string.Format("{0}%", Math.Round(percent * 100f, 2));
    }

    public void OnPlayerInfoClicked()
    {
        UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg", null, true, true, true);
    }

    protected void ShowBattleResult()
    {
        Hashtable data = MerlinTowerPayload.Instance.BattleResult;
        if (data != null)
        {
            // 出兵信息
            if (data.ContainsKey("start_troops") && data["start_troops"] != null)
            {
                troops = data["start_troops"] as Hashtable;
            }
            // 挑戰怪物id
            if (data.ContainsKey("defender_id") && data["defender_id"] != null)
            {
                monsterId = Utils.TryParseLong(data, "defender_id");
                monsterInfo = ConfigManager.inst.DB_MagicTowerMonster.GetData(monsterId);
            }
            // 挑戰怪物name
            if (data.ContainsKey("defender_name") && data["defender_name"] != null)
            {
                monsterName = data["defender_name"].ToString();
            }
            // 挑戰是否成功
            if (data.ContainsKey("win") && data["win"] != null)
            {
                // bool.TryParse sets _isWin to false when the text is not "true" or "false"
                // (either case).
                bool.TryParse(data["win"].ToString(), out _isWin);
            }
            // 戰鬥資料
            if (data.ContainsKey("detail") && data["detail"] != null)
            {
                _warReportDetail = data["detail"] as Hashtable;
            }

            ShowAnimation();
        }
    }

    private void ShowAnimation()
    {
        // Returns the UI manager to the previous dialog before the attack-show popup opens.
        UIManager.inst.BackToPreDlg(null, null);

        DB.DragonData dragonData = PlayerData.inst.dragonData;
        MerlinTowerAttackShowPara para = new MerlinTowerAttackShowPara
        {
            dragon = dragonData == null ? null : new DB.DragonInfo { level = dragonData.Level, tendency = dragonData.tendency },
            targetName = monsterName,
            troops = troops
        };

        UIManager.inst.OpenPopup("MerlinTower/MerlinTowerAttackShowPopup", new MerlinTowerAttackShowPopup.Parameter
        {
            para = para,
            towerData = TowerData,
            isWin = _isWin,
            warReportData = _warReportDetail
        });

        // The tower data may have changed with the battle, so the capacity display is refreshed
        // after the popup opens.
        UpdatePlayerInfo();
    }

    public override void OnShow(UIControler.UIParameter orgParam = null)
    {
        Debug.Log("MerlinFloorHud::OnShow");
        base.OnShow(orgParam);

        // The UI is refreshed now and marked dirty, so Update refreshes it again on the next
        // frame; any pending battle result is dropped.
        _uiDirty = true;
        _needShowBattleResult = false;

        UpdateUI();
        UpdatePlayerInfo();

        DB.DBManager.inst.DB_Item.onDataChanged += OnItemDataChanged;
        Oscillator.Instance.secondEvent += OnSecondEvent;

        RequestManager.inst.AddObserver("magicTower:challengeTower", OnChallengeResponse);
        RequestManager.inst.AddObserver("magicTower:climbTower", OnClimbTowerResponse);
        MerlinTowerPayload.Instance.onBoughtCompleteResponse += OnBuyBenefitCompleteResponse;
    }

    public override void OnHide(UIControler.UIParameter orgParam = null)
    {
        Debug.Log("MerlinFloorHud::OnHide");
        base.OnHide(orgParam);

        DestoryCurrentMonster();
        DB.DBManager.inst.DB_Item.onDataChanged -= OnItemDataChanged;
        // Unsubscribing only touches Oscillator.Instance when IsAvailable reports true, unlike the
        // unconditional subscription in OnShow.
        if (Oscillator.IsAvailable)
        {
            Oscillator.Instance.secondEvent -= OnSecondEvent;
        }

        RequestManager.inst.RemoveObserver("magicTower:challengeTower", OnChallengeResponse);
        RequestManager.inst.RemoveObserver("magicTower:climbTower", OnClimbTowerResponse);
        MerlinTowerPayload.Instance.onBoughtCompleteResponse -= OnBuyBenefitCompleteResponse;
    }

    /// <summary>
    /// Runs once per tick and also keeps the mine label pinned to the door position that the floor
    /// animation reports.
    /// </summary>
    private void OnSecondEvent(int serverTimestamp)
    {
        if (TowerData.CurrentTowerMainInfo != null)
        {
            int currentFloor = TowerData.CurrentTowerMainInfo.Level;
            // While a monster blocks the floor, the tip checks the floor below, e.g. floor 5 with
            // a monster checks level 4; floor 1 always checks itself.
            if (TowerData.HasMonster && currentFloor > 1)
            {
                SetRedTipDisplay(currentFloor - 1);
            }
            else
            {
                SetRedTipDisplay(currentFloor);
            }
            _labelMineLevel.transform.position = _floorAnimation.GetDoorPosition();
        }
    }

    private void SetRedTipDisplay(int level)
    {
        if (MerlinTowerPayload.Instance.CanShowTipInCurrentLevel(level))
        {
            _redTip.SetActive(true);
        }
        else
        {
            _redTip.SetActive(false);
        }
    }

    /// <summary>
    /// Failed challenges change nothing; on success the work is deferred to Update through the two
    /// flags.
    /// </summary>
    protected void OnChallengeResponse(string portType, bool result)
    {
        if (result)
        {
            _uiDirty = true;
            _needShowBattleResult = true;
        }
    }

    protected void OnItemDataChanged(long id)
    {
        UpdateCurrencyCount();
    }

    protected void UpdateUI()
    {
        // The floor animation, coin count and monster are updated before the null check below,
        // which only guards the label and button section.
        _floorAnimation.SetCurrentRoomData(TowerData);
        UpdateCurrencyCount();
        UpdateMonster();

        if (TowerData == null)
        {
            Debug.LogError("No Tower Data In Merlin Tower Info");
            return;
        }

        MagicTowerMainInfo towerMainInfo = TowerData.CurrentTowerMainInfo;
        if (towerMainInfo != null)
        {
            _labelFloorNumber.text = ScriptLocalization.GetWithPara("tower_floor_number_name", new Dictionary<string, string>() { { "0", towerMainInfo.Level.ToString() } }, true);
            // Entering the mines is offered only above floor 1, while both buff buttons appear
            // from floor 1 on.
            _rootEnterKingdom.SetActive(towerMainInfo.Level > 1);
            _buttonBuyBenefit.gameObject.SetActive(towerMainInfo.Level >= 1);
            _buttonViewBenefit.gameObject.SetActive(towerMainInfo.Level >= 1);
            _labelMineLevel.text = ScriptLocalization.GetWithPara("tower_enter_mines_button", new Dictionary<string, string>() { { "0", towerMainInfo.MineLevel.ToString() } }, true);
            _labelMineLevel.transform.position = _floorAnimation.GetDoorPosition();
        }
    }

    protected void UpdateCurrencyCount()
    {
        // Counts the same coin item that the exchange shop uses as currency, with thousands
        // separators added.
        long count = ItemBag.Instance.GetItemCount("item_magic_tower_coin_1");
        _labelCurrencyCount.text = Utils.FormatThousands(count.ToString());
    }

    protected void DestoryCurrentMonster()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount stays constant and
        // every child is reached by this loop.
        for (var i = 0; i < _transformMonster.childCount; i++)
        {
            UnityEngine.Object.Destroy(_transformMonster.GetChild(i).gameObject);
        }

        _rootMonster.SetActive(false);
    }

    protected void UpdateMonster()
    {
        if (TowerData.CurrentTowerMainInfo == null)
        {
            return;
        }

        DestoryCurrentMonster();

        string modelPath = TowerData.CurrentTowerMainInfo.ModelPath;
        // A monster is only shown when the floor reports one and a model path is set.
        bool hasMonster = TowerData.HasMonster && !string.IsNullOrEmpty(modelPath);
        if (hasMonster)
        {
            _rootMonster.SetActive(true);
            var res = AssetManager.Instance.Load(modelPath, null);
            if (res)
            {
                var obj = Instantiate(res) as GameObject;
                obj.transform.SetParent(_transformMonster);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;

                // The UI anchor's screen point is cast as a ray from the monster camera, and the
                // model sits _monsterDistance along it, so the 3D model appears behind the UI
                // anchor.
                Vector3 monsterUiPos = _uiCamera.WorldToScreenPoint(_transformMonsterInUI.position);
                var dir = _monsterCamera.ScreenPointToRay(monsterUiPos).direction;
                Vector3 pos = _monsterCamera.transform.position + dir.normalized * _monsterDistance;
                _transformMonster.position = pos;
                // The look target takes the camera's x and z but the monster's own y, so the model
                // turns only about the vertical axis to face the camera.
                _transformMonster.LookAt(new Vector3(_monsterCamera.transform.position.x, pos.y, _monsterCamera.transform.position.z));

                obj.AddComponent<MerlinMonsterAnimation>();
                // The model is moved to the monster root's layer so the monster camera renders it.
                NGUITools.SetLayer(obj, _transformMonster.gameObject.layer);
            }
            else
            {
                Debug.LogError("Monster prefab path error: ", res);
            }
        }
        else
        {
            _rootMonster.SetActive(false);
        }

        // The attack button follows hasMonster, while going upstairs needs both a cleared floor
        // and a next level in the config table.
        _buttonAttack.gameObject.SetActive(hasMonster);

        MagicTowerMainInfo upLevelTower = ConfigManager.inst.DB_MagicTowerMain.GetDataWithLevel(TowerData.CurrentTowerMainInfo.Level + 1);
        _rootGoUpstair.SetActive(!hasMonster && upLevelTower != null);
    }

    public void OnButtonGoUpstairClicked()
    {
        Debug.Log("OnButtonGoUpstairClicked");
        // The request carries the next floor's internalId; at the top floor only a toast is shown.
        MagicTowerMainInfo upLevelTower = ConfigManager.inst.DB_MagicTowerMain.GetDataWithLevel(TowerData.CurrentTowerMainInfo.Level + 1);
        if (upLevelTower != null)
        {
            MerlinTowerPayload.Instance.SendClaimbTowerRequest(upLevelTower.internalId, null, false);
        }
        else
        {
            Debug.Log("already max level");
            UIManager.inst.toast.Show(ScriptLocalization.Get("toast_tower_already_scaled", true), null, 3f, true);
        }
    }

    private void OnBuyBenefitCompleteResponse()
    {
        UpdatePlayerInfo();
    }

    public void OnClimbTowerResponse(string portType, bool result)
    {
        if (result)
        {
            // Both buttons stay hidden while the climb animation plays; UpdateUI in the callback
            // shows them again as the new floor allows.
            _rootGoUpstair.SetActive(false);
            _rootEnterKingdom.SetActive(false);
            _floorAnimation.PlayAnimation(() =>
            {
                // After the climb, a missing level above the new floor means the top is reached,
                // so the toast is shown before the refresh.
                MagicTowerMainInfo upLevelTower = ConfigManager.inst.DB_MagicTowerMain.GetDataWithLevel(TowerData.CurrentTowerMainInfo.Level + 1);
                if (upLevelTower == null)
                {
                    UIManager.inst.toast.Show(ScriptLocalization.Get("toast_tower_already_scaled", true), null, 3f, true);
                }
                UpdateUI();
            });
        }
    }

    public void OnButtonEnterKingdomClicked()
    {
        Debug.Log("OnButtonEnterKingdomClicked");
        MagicTowerMainInfo towerMainInfo = MerlinTowerPayload.Instance.UserData.CurrentTowerMainInfo;
        if (towerMainInfo == null)
        {
            return;
        }

        MessageBoxWith2Buttons.Parameter param = new MessageBoxWith2Buttons.Parameter();
        param.title = ScriptLocalization.GetWithPara("tower_enter_mines_button", new Dictionary<string, string>() { { "0", towerMainInfo.MineLevel.ToString() } }, true);
        // The description shows Speed multiplied by 3600, e.g. a Speed of 5 becomes 18000 before
        // short-thousands formatting.
        param.content = ScriptLocalization.GetWithPara("tower_enter_mine_description", new Dictionary<string, string>() { { "0", Utils.FormatShortThousands(towerMainInfo.Speed * 3600) } }, true);
        param.yes = ScriptLocalization.Get("id_uppercase_yes", true);
        param.no = ScriptLocalization.Get("id_uppercase_no", true);
        param.yesCallback = OnConfirmEnterKingdom;
        param.noCallback = null;
        UIManager.inst.OpenPopup("MessageBoxWith2Buttons", param);
    }

    protected void OnConfirmEnterKingdom()
    {
        Debug.Log("OnConfirmEnterKingdom");

        // The kingdom switch runs only once the cloud covers the screen, and PokeCloud is called
        // after EnterKingdom returns.
        UIManager.inst.Cloud.CoverCloud(() =>
        {
            _merlinTowerSystem.EnterKingdom();
            UIManager.inst.Cloud.PokeCloud(null);
        });
    }    

    public void OnButtonAttackClicked()
    {
        Debug.Log("OnButtonAttackClicked");
        AudioManager.Instance.StopAndPlaySound("sfx_dragon_knight_battle_room");

        // Attacking needs a positive tower id; the march dialog is preset with the full current
        // capacity as its troop count.
        if (TowerData.towerId > 0)
        {
            MerlinTowerMarchAllocDlg.Parameter param = new MerlinTowerMarchAllocDlg.Parameter();
            param.towerId = TowerData.towerId;
            param.desTroopCount = MerlinTowerPayload.Instance.UserData.capacity;
            param.confirmCallback = OnMarchClick;
            param.marchType = MarchAllocDlg.MarchType.monsterAttack;
            param.isRally = false;
            UIManager.inst.OpenDlg("MerlinTower/MerlinTowerMarchAllocDlg", param, true, true, true);
        }
    }

    private void OnMarchClick(Hashtable troops, bool isWithDragon)
    {
        if (TowerData != null)
        {
            // The challenge request sends only the tower id; its result arrives through
            // OnChallengeResponse.
            MerlinTowerPayload.Instance.SendChallengeTowerRequest(TowerData.towerId);
        }
    }

    public void OnButtonSettingClicked()
    {
        Debug.Log("OnButtonSettingClicked");
        UIManager.inst.OpenPopup("MerlinTower/MerlinTowerSettingPopup", null);
    }

    public void OnButtonBuyBenefitClicked()
    {
        Debug.Log("OnButtonBuyBenefitClicked");
        MagicTowerMainInfo mainInfo = TowerData.CurrentTowerMainInfo;
        if (mainInfo != null)
        {
            MerlinTowerBuffStorePopup.Parameter param = new MerlinTowerBuffStorePopup.Parameter();
            // The buff store opens for the current floor level.
            param.layer = mainInfo.Level;
            UIManager.inst.OpenPopup("MerlinTower/MerlinTowerBuffStorePopup", param);
        }
    }

    public void OnButtonViewBenefitClicked()
    {
        Debug.Log("OnButtonViewBenefitClicked");
        UIManager.inst.OpenPopup("MerlinTower/MerlinTowerViewBenefitsPopup", null);
    }

    public void OnButtonExchangeShopClick()
    {
        // Opens the shared store dialog on the tower shop group, priced in the same coin item
        // shown in the counter.
        var param = new DungeonAncientStoreDialog.Parameter();
        param.group = "magic_tower_shop";
        param.currency = "item_magic_tower_coin_1";
        UIManager.inst.OpenDlg("DragonKnight/DungeonAncientStoreDialog", param, true, true, true);
    }
}
