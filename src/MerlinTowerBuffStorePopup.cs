/*
 * Benefit store popup parameter, naming the floor level as layer.
 */
using UI;

public class MerlinTowerBuffStorePopup : UIControler
{
    public class Parameter : UIParameter
    {
        public int layer;
    }
}
