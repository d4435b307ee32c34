/*
 * Loads the tower's floor table from the named CSV, keyed by row id, and finds a floor either by
 * id or by level.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class ConfigMagicTowerMain
{
    private readonly Dictionary<long, MagicTowerMainInfo> _datas = new Dictionary<long, MagicTowerMainInfo>();

    public ConfigMagicTowerMain(string fileName)
    {
        foreach (string[] cells in ConfigManager.ReadRows(fileName))
        {
            // The columns are id, level, mine level, model path and speed. Speed is parsed with
            // the invariant culture, so "1.5" reads the same under any locale.
            MagicTowerMainInfo info = new MagicTowerMainInfo
            {
                internalId = int.Parse(cells[0]),
                Level = int.Parse(cells[1]),
                MineLevel = int.Parse(cells[2]),
                ModelPath = cells[3],
                Speed = float.Parse(cells[4], CultureInfo.InvariantCulture)
            };
            // A later row with the same id replaces the earlier one.
            _datas[info.internalId] = info;
        }
    }

    public MagicTowerMainInfo GetData(long id)
    {
        MagicTowerMainInfo info;
        // An unknown id gives null.
        _datas.TryGetValue(id, out info);
        return info;
    }

    public MagicTowerMainInfo GetDataWithLevel(int level)
    {
        // Returns the first row found with that level, or null if none has it.
        return _datas.Values.FirstOrDefault(info => info.Level == level);
    }
}
