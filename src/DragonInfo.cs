/*
 * Dragon level and tendency carried in the attack popup's parameters.
 */
namespace DB
{
    public class DragonInfo
    {
        public long level;
        public int tendency;
    }
}
