/// <summary>
/// One monster row; only its id is read from the table.
/// </summary>
public class MagicTowerMonsterInfo
{
    public long internalId;
}
