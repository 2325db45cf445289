// Stand-in for the ad service's AdController: it logs whether the ad is to show, and shows none.
public static class AdController
{
    public static void IsAd(bool show) => UnityEngine.Debug.Log("AdController.IsAd " + show);
}
