// Stand-ins for the ad services, which are not rebuilt here: Unity Ads and the AdMob script on
// the scene object named "admob". They print what they do and show nothing. Unity Ads has an ad
// ready 1.25 s after it is initialised.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;
        static float readyAt;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            readyAt = Time.time + 1.25f;
            Console.WriteLine("Unity Ads: initialised " + gameId);
        }

        public static bool isReady() => initialized && Time.time >= readyAt;

        public static void Show() => Console.WriteLine("Unity Ads: ad shown");
    }
}

public class AdMob : MonoBehaviour
{
    bool loaded;

    void RequestInterstitial()
    {
        loaded = true;
        Console.WriteLine("AdMob: interstitial requested");
    }

    void ShowInterstitial()
    {
        if (!loaded)
            return;
        loaded = false;
        Console.WriteLine("AdMob: interstitial shown");
    }
}
