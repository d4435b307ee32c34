/*
 * Singleton access point to the item table, the only table held here.
 */
namespace DB
{
    public class DBManager
    {
        public static readonly DBManager inst = new DBManager();

        public readonly ItemDB DB_Item = new ItemDB();
    }
}
