// Stand-in for the ad services: the house ads (on "HouseAds") and the rewarded-video behaviour that
// MainManager holds. Each request is recorded; no ad is shown and no reward is granted.
using UnityEngine;

public class HouseAd : MonoBehaviour
{
    public int AdsStarted;

    public void StartAds()
    {
        AdsStarted++;
    }
}

public class SuperSonicBehaviour : MonoBehaviour
{
    public int RewardedVideosShown;

    public void ShowRewardedVideo()
    {
        RewardedVideosShown++;
    }
}
