/*
 * March allocation dialog base, with monster attack as its only march type.
 */
using UI;

public class MarchAllocDlg : Dialog
{
    public enum MarchType
    {
        monsterAttack
    }
}
