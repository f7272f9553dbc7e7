/*
 * Times a repeating reward by saving the next allowed UTC moment in PlayerPrefs, as the string of
 * DateTime.ToBinary. TimeUntilNextReward subtracts now from that moment, and CanRewardNow holds
 * once the result is zero or less. ResetNextRewardTime moves the moment forward by the configured
 * interval. Subclasses change only the key and the Instance.
 */
using System;
using UnityEngine;

namespace ZENBEVANGames
{
    /// <summary>
    /// The daily reward's timer: a reward can be taken once the saved next-reward time has passed,
    /// and on a first run, when none is saved.
    /// </summary>
    public class DailyRewardController : MonoBehaviour
    {
        public static DailyRewardController Instance { get; private set; }

        public int rewardHours = 6;
        public int rewardMinutes;
        public int rewardSeconds;
        public int minRewardValue = 20;
        public int maxRewardValue = 50;

        protected virtual string NextRewardTimeKey
        {
            get { return "NextRewardTime"; }
        }

        protected virtual void Awake()
        {
            Instance = this;
        }

        public TimeSpan TimeUntilNextReward
        {
            get
            {
                if (!PlayerPrefs.HasKey(NextRewardTimeKey))
                {
                    return TimeSpan.Zero;
                }
                // The result is negative once the moment has passed; a moment saved 10 minutes ago
                // gives -00:10:00.
                return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(NextRewardTimeKey))) - DateTime.UtcNow;
            }
        }

        public bool CanRewardNow()
        {
            return TimeUntilNextReward <= TimeSpan.Zero;
        }

        public void ResetNextRewardTime()
        {
            // With the defaults of 6 hours and no minutes or seconds, the next reward comes six
            // hours after this call.
            DateTime next = DateTime.UtcNow + new TimeSpan(rewardHours, rewardMinutes, rewardSeconds);
            PlayerPrefs.SetString(NextRewardTimeKey, next.ToBinary().ToString());
        }

        public int GetRandomReward()
        {
            // The top of Range is exclusive, so adding 1 makes maxRewardValue reachable: 20 to 50
            // inclusive by default.
            return UnityEngine.Random.Range(minRewardValue, maxRewardValue + 1);
        }
    }
}
