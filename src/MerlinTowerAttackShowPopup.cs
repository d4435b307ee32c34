/*
 * Battle result popup; its parameter carries the shown attack, tower state, outcome and war
 * report.
 */
using System.Collections;
using UI;

public class MerlinTowerAttackShowPopup : UIControler
{
    public class Parameter : UIParameter
    {
        public MerlinTowerAttackShowPara para;
        public UserMerlinTowerData towerData;
        public bool isWin;
        public Hashtable warReportData;
    }
}
