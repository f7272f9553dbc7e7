using UnityEngine;
using UnityEngine.UI;

namespace ZENBEVANGames
{
    /// <summary>
    /// The reward panel: shows a reward of coins and four kinds of gems, and adds what it shows
    /// when OKGet is pressed.
    /// </summary>
    public class RewardedCoinsController : MonoBehaviour
    {
        [SerializeField] Text coinsTxt;
        [SerializeField] Text[] gemTxts;
        // Handed by DoubleCoinsBtn to UIManager.WatchAdForCoinsBtn, as "coins,g1,g2,g3,g4".
        [SerializeField] Text rewardTxt;

        int[] reward = new int[5];

        public void StartReward(int coins, int g1, int g2, int g3, int g4)
        {
            reward = new int[] { coins, g1, g2, g3, g4 };
            coinsTxt.text = "+" + coins;
            for (int i = 0; i < gemTxts.Length; i++)
            {
                gemTxts[i].text = "+" + reward[i + 1];
            }
            rewardTxt.text = string.Join(",", reward);
            UIManager.Instance.OKGet.SetActive(true);
            UIManager.Instance.DoubleCoinsBtn.SetActive(UIManager.Instance.isDoubleCoins);
        }

        public void TurnOffReward()
        {
            CoinManager.Instance.AddCoins(reward[0]);
            for (int i = 0; i < 4; i++)
            {
                GemManager.Instance.AddGems(i, reward[i + 1]);
            }
            gameObject.SetActive(false);
            UIManager.Instance.gameOverUI.SetActive(true);
        }
    }
}
