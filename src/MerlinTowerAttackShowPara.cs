/*
 * What the attack popup shows: the dragon, the target's name and the troops.
 */
using System.Collections;
using UI;

public class MerlinTowerAttackShowPara : UIControler.UIParameter
{
    public DB.DragonInfo dragon;
    public string targetName;
    public Hashtable troops;
}
