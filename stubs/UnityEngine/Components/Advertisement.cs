// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad service, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() { return false; }
        /// <summary>
        /// Does nothing here; Unity Ads would show an ad.
        /// </summary>
        public static void Show() { }
    }
}
