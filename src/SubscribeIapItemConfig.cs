/*
 * Describes one subscription package as an editor asset: its id, display name and content text, an
 * optional unlock gift, and one reward group per day. The number of daily groups defines TotalDay.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using UnityEngine;

[CreateAssetMenu]
public class SubscribeIapItemConfig : ScriptableObject
{
    [SerializeField] string subscribeItemId;
    [SerializeField] string subscribePackageName;
    [SerializeField] string subscribePackageContent;
    [SerializeField] bool hasGiftOnUnlocked;
    [SerializeField] GroupAssetStruct unlockGifts;
    [SerializeField] List<GroupAssetStruct> dailyAssetStructs;

    public int TotalDay => dailyAssetStructs.Count;
    public string SubscribeItemId => subscribeItemId;
    public string SubscribePackageName => subscribePackageName;
    public bool HasGiftOnUnlocked => hasGiftOnUnlocked;
    public GroupAssetStruct UnlockGifts => unlockGifts;
    public string SubscribePackageContent => subscribePackageContent;

    public GroupAssetStruct GetDailyAssetStructs(int day)
    {
        // Days are 1-based, so day 1 reads index 0 and the last valid day equals TotalDay. Day 0,
        // negative days and days past the end throw instead of returning null.
        if (day > 0 && day <= dailyAssetStructs.Count)
        {
            return dailyAssetStructs[day - 1];
        }

        throw new ArgumentOutOfRangeException($"Day {day} is out of range {dailyAssetStructs.Count}");
    }
}
