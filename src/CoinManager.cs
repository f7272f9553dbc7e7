/*
 * Reads and writes the coin total and the doubly multiplier straight from PlayerPrefs, so nothing
 * is cached and every read returns the saved value.
 */
using UnityEngine;

namespace ZENBEVANGames
{
    public class CoinManager : MonoBehaviour
    {
        public static CoinManager Instance { get; private set; }

        const string COINS = "Coins";
        const string REWARD_DOUBLY_NUM = "RewardDoublyNum";

        public int Coins
        {
            get { return PlayerPrefs.GetInt(COINS); }
        }

        // The multiplier shown as "奖励翻倍 X" while the doubly timer runs.
        public int rewardDoublyNum
        {
            get { return PlayerPrefs.GetInt(REWARD_DOUBLY_NUM); }
        }

        void Awake()
        {
            Instance = this;
        }

        public void AddCoins(int amount)
        {
            // A missing key reads as 0, so the first AddCoins(5) saves 5. A negative amount
            // subtracts.
            PlayerPrefs.SetInt(COINS, Coins + amount);
        }

        public void UpRewardDoublyNum(int num)
        {
            PlayerPrefs.SetInt(REWARD_DOUBLY_NUM, num);
        }
    }
}
