using UnityEngine;

namespace ZENBEVANGames
{
    /// <summary>
    /// Four kinds of gems, each count saved.
    /// </summary>
    public class GemManager : MonoBehaviour
    {
        public static GemManager Instance { get; private set; }

        public int minAddGem = 1;
        public int maxAddGem = 5;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// A random amount of each kind of gem, as "a,b,c,d" (the daily reward).
        /// </summary>
        public string CreateAddGemNum()
        {
            string[] nums = new string[4];
            for (int i = 0; i < nums.Length; i++)
            {
                nums[i] = Random.Range(minAddGem, maxAddGem + 1).ToString();
            }
            return string.Join(",", nums);
        }

        public int Gems(int kind)
        {
            return PlayerPrefs.GetInt("Gems" + kind);
        }

        public void AddGems(int kind, int amount)
        {
            PlayerPrefs.SetInt("Gems" + kind, Gems(kind) + amount);
        }
    }
}
