/*
 * A singleton holding both tower tables, each loaded from its CSV when the instance is built, plus
 * the row reader they share.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ConfigManager
{
    public static readonly ConfigManager inst = new ConfigManager();

    public readonly ConfigMagicTowerMain DB_MagicTowerMain = new ConfigMagicTowerMain("MagicTowerMain.csv");
    public readonly ConfigMagicTowerMonster DB_MagicTowerMonster = new ConfigMagicTowerMonster("MagicTowerMonster.csv");

    /// <summary>
    /// The cells of each row of config/fileName, below its header.
    /// </summary>
    public static IEnumerable<string[]> ReadRows(string fileName)
    {
        // Cells are split on every comma with no quoting, and the first line is dropped as a
        // header. A missing file throws here.
        return File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "config", fileName)).Skip(1).Select(line => line.Split(','));
    }
}
