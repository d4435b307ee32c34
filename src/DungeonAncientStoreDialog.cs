/*
 * Store dialog parameters: a shop group and a currency item id.
 */
using UI;

public class DungeonAncientStoreDialog : Dialog
{
    public class Parameter : UIParameter
    {
        public string group;
        public string currency;
    }
}
