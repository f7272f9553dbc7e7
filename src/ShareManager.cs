using System.IO;
using UnityEngine;

namespace ZENBEVANGames
{
    public static class ShareManager
    {
        /// <summary>
        /// Shares the game-over screenshot, when there is one, with the text and url.
        /// </summary>
        public static void ShareScreenshotWithText(string text, string url, string subject)
        {
            string path = Path.Combine(Application.persistentDataPath, GameManager.screenshotName);
            ShareSheet.Share(text + " " + url, subject, File.Exists(path) ? path : null);
        }
    }
}
