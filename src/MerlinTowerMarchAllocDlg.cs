/*
 * Parameters of the tower march dialog, including the callback its confirm runs; the tests call it
 * with null and false.
 */
using System;
using System.Collections;

public class MerlinTowerMarchAllocDlg : MarchAllocDlg
{
    public class Parameter : UIParameter
    {
        public int towerId;
        public long desTroopCount;
        public Action<Hashtable, bool> confirmCallback;
        public MarchType marchType;
        public bool isRally;
    }
}
