// Stand-in for the Chartboost ad SDK (an ad service, not rebuilt): cacheInterstitial caches one
// ad, hasInterstitial tells whether one is cached, showInterstitial prints "ad: interstitial" and
// uses one up.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static CBLocation Default = new CBLocation();
    }

    public class Chartboost : MonoBehaviour
    {
        static int mCached;

        public static void cacheInterstitial(CBLocation location) { ++mCached; }
        public static bool hasInterstitial(CBLocation location) { return mCached > 0; }

        public static void showInterstitial(CBLocation location)
        {
            Console.WriteLine("ad: interstitial");
            --mCached;
        }
    }
}
