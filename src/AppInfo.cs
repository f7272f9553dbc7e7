/*
 * Holds the share text, subject and store links set in the inspector, and Awake makes the last
 * woken instance the static Instance.
 */
using UnityEngine;

namespace ZENBEVANGames
{
    public class AppInfo : MonoBehaviour
    {
        public static AppInfo Instance { get; private set; }

        public string shareText;
        public string androidUrl;
        public string shareSubject;
        public string googlePlayStoreHomepage;

        void Awake()
        {
            Instance = this;
        }
    }
}
