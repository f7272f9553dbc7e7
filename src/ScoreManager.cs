using UnityEngine;

namespace ZENBEVANGames
{
    /// <summary>
    /// The score, which the gameplay's walls (not in this code) raise.
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }

        public int Score { get; private set; }

        public int Accumulate { get; private set; }

        public bool HasNewBestScore { get; private set; }

        void Awake()
        {
            Instance = this;
        }
    }
}
