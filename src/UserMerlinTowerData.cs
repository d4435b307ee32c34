/*
 * The client copy of the player's tower state, overwritten field by field from each server answer.
 * A monster stands when monsterId is above zero, and the floor row is looked up by towerId.
 */
using System.Collections;

public class UserMerlinTowerData
{
    public int towerId;
    public long capacity;
    public long maxCapacity;
    public long monsterId;
    public ArrayList boughtLevels = new ArrayList();

    public bool HasMonster
    {
        get
        {
            return monsterId > 0;
        }
    }

    public MagicTowerMainInfo CurrentTowerMainInfo
    {
        get
        {
            // Null when towerId has no row in the floor table.
            return ConfigManager.inst.DB_MagicTowerMain.GetData(towerId);
        }
    }

    public void Decode(Hashtable data)
    {
        // A missing key decodes to 0 through TryParseLong. A missing or non-ArrayList
        // bought_levels gives null.
        towerId = (int)Utils.TryParseLong(data, "tower_id");
        capacity = Utils.TryParseLong(data, "capacity");
        maxCapacity = Utils.TryParseLong(data, "max_capacity");
        monsterId = Utils.TryParseLong(data, "monster_id");
        boughtLevels = data["bought_levels"] as ArrayList;
    }
}
