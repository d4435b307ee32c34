/// <summary>
/// One floor row of the tower table: id, level, mine level, model path and speed.
/// </summary>
public class MagicTowerMainInfo
{
    public int internalId;
    public int Level;
    public int MineLevel;
    public string ModelPath;
    public float Speed;
}
