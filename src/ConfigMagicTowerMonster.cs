/*
 * Reads monster rows from the named CSV, keeping only each row's first-column id, and looks them
 * up by id. An unknown id gives null, and a repeated id keeps its last row.
 */
using System.Collections.Generic;

public class ConfigMagicTowerMonster
{
    private readonly Dictionary<long, MagicTowerMonsterInfo> _datas = new Dictionary<long, MagicTowerMonsterInfo>();

    public ConfigMagicTowerMonster(string fileName)
    {
        foreach (string[] cells in ConfigManager.ReadRows(fileName))
        {
            _datas[long.Parse(cells[0])] = new MagicTowerMonsterInfo { internalId = long.Parse(cells[0]) };
        }
    }

    public MagicTowerMonsterInfo GetData(long id)
    {
        MagicTowerMonsterInfo info;
        _datas.TryGetValue(id, out info);
        return info;
    }
}
