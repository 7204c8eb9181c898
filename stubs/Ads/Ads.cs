// Stand-in for the ads services (not their code): each call prints what was asked.
using UnityEngine;

public class AdManager : MonoSingleton<AdManager>
{
    public void ShowRewardVideo()
    {
        System.Console.WriteLine("ads: reward video asked");
    }

    public void ShowInterstitial()
    {
        System.Console.WriteLine("ads: interstitial asked");
    }

    public void RemoveBanner()
    {
        System.Console.WriteLine("ads: banner removed");
    }
}

public static class AppLovin
{
    public static void ShowInterstitial()
    {
        System.Console.WriteLine("ads: AppLovin interstitial asked");
    }
}
