// Stand-in for the game's server (a host, not rebuilt): the tower ports, answered in process from the
// state in its public fields. An answer carries that state; null means the server refused.
using System.Collections;

public class GameServer
{
    public static readonly GameServer inst = new GameServer();

    public int towerId;
    public long capacity;
    public long maxCapacity;
    public long monsterId;
    public string monsterName;
    public bool winNextBattle;
    public ArrayList boughtLevels = new ArrayList();

    public Hashtable Call(string port, Hashtable param)
    {
        Hashtable answer = new Hashtable();
        switch (port)
        {
            case "magicTower:climbTower":
                if (monsterId > 0)
                {
                    return null;
                }
                towerId = (int)param["tower_id"];
                monsterId = towerId;
                break;
            case "magicTower:challengeTower":
                if (monsterId <= 0)
                {
                    return null;
                }
                answer["start_troops"] = new Hashtable { { "troops", capacity } };
                answer["defender_id"] = monsterId;
                answer["defender_name"] = monsterName;
                answer["win"] = winNextBattle;
                answer["detail"] = new Hashtable { { "attacker_troops", capacity }, { "defender_id", monsterId } };
                if (winNextBattle)
                {
                    monsterId = 0;
                }
                break;
            case "magicTower:buyBenefit":
                boughtLevels.Add(param["layer"]);
                break;
        }
        answer["tower_id"] = towerId;
        answer["capacity"] = capacity;
        answer["max_capacity"] = maxCapacity;
        answer["monster_id"] = monsterId;
        answer["bought_levels"] = new ArrayList(boughtLevels);
        return answer;
    }
}
