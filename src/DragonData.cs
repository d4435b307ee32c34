/*
 * The player's dragon level and tendency, held by PlayerData.
 */
namespace DB
{
    public class DragonData
    {
        public long Level;
        public int tendency;
    }
}
