/// <summary>
/// Counts an item by summing the counts of every ItemDB row with that item id; an unknown id gives
/// zero.
/// </summary>
public class ItemBag
{
    public static readonly ItemBag Instance = new ItemBag();

    public long GetItemCount(string itemId)
    {
        long count = 0;
        foreach (var item in DB.DBManager.inst.DB_Item.datas.Values)
        {
            if (item.itemId == itemId)
            {
                count += item.count;
            }
        }
        return count;
    }
}
