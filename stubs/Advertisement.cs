// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ads are fetched or shown; an ad
// counts as ready once the service is initialized, and Show prints which ad would play.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized;

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Console.WriteLine("Advertisement initialized " + gameId);
        }

        public static bool IsReady(string placementId) => isInitialized;
        public static void Show(string placementId) => Console.WriteLine("Advertisement shown " + placementId);
    }
}
