/*
 * Client side of the tower ports. Each request goes through RequestManager, and on success the
 * answer is decoded into the shared UserData before the caller's callback runs. This order lets
 * callbacks and port observers read the new state. A challenge also keeps its raw answer, and a
 * benefit purchase raises onBoughtCompleteResponse.
 */
using System;
using System.Collections;

public class MerlinTowerPayload
{
    public static readonly MerlinTowerPayload Instance = new MerlinTowerPayload();

    public readonly UserMerlinTowerData UserData = new UserMerlinTowerData();
    public Hashtable BattleResult;

    public event Action onBoughtCompleteResponse;

    public void Initialize()
    {
        // This takes no parameters and no callback; it only refreshes UserData.
        SendRequest("magicTower:getTowerInfo", new Hashtable(), null, true);
    }

    public void SendClaimbTowerRequest(int towerId, Action<bool, object> callback, bool blockScreen)
    {
        SendRequest("magicTower:climbTower", new Hashtable { { "tower_id", towerId } }, callback, blockScreen);
    }

    public void SendChallengeTowerRequest(int towerId)
    {
        SendRequest("magicTower:challengeTower", new Hashtable { { "tower_id", towerId } }, (ok, data) =>
        {
            if (ok)
            {
                // This is left unchanged when the server refuses the challenge.
                BattleResult = data as Hashtable;
            }
        }, true);
    }

    public void SendBuyBenefitRequest(int layer)
    {
        SendRequest("magicTower:buyBenefit", new Hashtable { { "layer", layer } }, (ok, data) =>
        {
            if (ok && onBoughtCompleteResponse != null)
            {
                onBoughtCompleteResponse();
            }
        }, true);
    }

    public bool CanShowTipInCurrentLevel(int level)
    {
        // A level shows its tip until it appears in the server's bought list. The list holds boxed
        // ints, and Contains compares by value, so buying layer 1 hides the tip for level 1.
        return !UserData.boughtLevels.Contains(level);
    }

    private void SendRequest(string port, Hashtable param, Action<bool, object> callback, bool blockScreen)
    {
        RequestManager.inst.SendRequest(port, param, (ok, data) =>
        {
            if (ok)
            {
                // Decoding runs before the callback, which is why callbacks see the fresh state.
                UserData.Decode(data as Hashtable);
            }
            if (callback != null)
            {
                callback(ok, data);
            }
        }, blockScreen);
    }
}
