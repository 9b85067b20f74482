using UnityEngine;

/// <summary>
/// Shop rows offer a weapon for a rewarded video while a cell is free and a video is ready.
/// </summary>
public class WatchToGetMinionFromShop : SingletonBehaviour<WatchToGetMinionFromShop>
{
    private int minionIndex;

    public void CheckIfFreeCellAvailable()
    {
        bool canWatch = Map.Instance.IsFreeCellAvailable() && AdsManager.Instance.IsVideoAvailable();
        var items = Shop.Instance.MinionItemsLst;

        for (int i = 0; i < items.Count; i++)
        {
            if (canWatch)
            {
                items[i].DisplayWatchGO();
            }
            else
            {
                items[i].HideWatchGO();
            }
        }
    }

    /// <summary>
    /// index is the shop row's MinionItem.Index, which starts at 1.
    /// </summary>
    public void WatchVideoForMinion(int index)
    {
        minionIndex = index;
        AdsManager.Instance.ShowRewardedVideo(VideoType.GetMinionFromShop);
    }

    /// <summary>
    /// Drops the weapon as a crate, the way a purchase does.
    /// </summary>
    public void OnVideoWatched()
    {
        CratesManager.Instance.SpawnCrate(minionIndex, true);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_GetMinionFromShop);
        CheckIfFreeCellAvailable();
    }
}
