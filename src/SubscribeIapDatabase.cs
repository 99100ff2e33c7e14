/*
 * Looks up a subscription config by its item id with List.Find, which returns the first entry
 * whose id is exactly equal, or null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubscribeIapDatabase : ScriptableObject
{
    [SerializeField] List<SubscribeIapItemConfig> subscribeIapItemConfigs;


    public SubscribeIapItemConfig GetSubscribeIapItemConfig(string subscribeItemId)
    {
        return subscribeIapItemConfigs.Find(delegate (SubscribeIapItemConfig x) { return x.SubscribeItemId == subscribeItemId; });
    }
}
