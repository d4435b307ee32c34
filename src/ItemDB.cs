/*
 * Item rows keyed by row id, each an item id with a count. Update adds or replaces a row and then
 * raises onDataChanged with that row id.
 */
using System;
using System.Collections.Generic;

namespace DB
{
    public class ItemDB
    {
        public readonly Dictionary<long, (string itemId, long count)> datas = new Dictionary<long, (string itemId, long count)>();

        public event Action<long> onDataChanged;

        public void Update(long id, string itemId, long count)
        {
            datas[id] = (itemId, count);
            if (onDataChanged != null)
            {
                onDataChanged(id);
            }
        }
    }
}
