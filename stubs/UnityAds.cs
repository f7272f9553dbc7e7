// Stand-in for Unity Ads (UnityEngine.Advertisements): the ad service can't be reached here.
// A placement is ready when the service was initialised with a game id and the placement id is
// not empty; showing a ready placement reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        static string game;

        public static void Initialize(string gameId)
        {
            game = gameId;
            Debug.Log("Unity Ads: initialised with game id " + gameId);
        }

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(game) && !string.IsNullOrEmpty(placementId);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Unity Ads: showing '" + placementId + "': " + result);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
