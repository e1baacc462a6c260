using System;
using UnityEngine;

namespace calvaVioGames
{
    /// <summary>
    /// Times the daily coin gift and the daily MP gift. The next time of each is kept in
    /// PlayerPrefs (DateTime ticks as a string); taking a gift moves it one period later and
    /// schedules a "gift ready" reminder for then.
    /// </summary>
    public class DailyRewardManager : MonoBehaviour
    {
        public static DailyRewardManager Instance { get; private set; }

        // PREFS KEYS
        private const string _NEXTREWARD = "nxtrwd";
        private const string _NEXTMPREWARD = "nxtmprwd";

        [Header("Periodes (heures)")]
        public float rewardPeriodHours = 24f;
        public float mpRewardPeriodHours = 24f;

        [Header("Pieces par rang (0 a 5)")]
        public int[] minReward = new int[6];
        public int[] maxReward = new int[6];

        [Header("MP par cadeau")]
        public int DailyMpoints = 2;

        [Header("Rappel")]
        public string notificationTitle = "Daily gift";
        public string notificationText = "Your gift is ready!";
        public string notificationMPText = "Your match points gift is ready!";

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Time left before the coin gift, zero once it is due.
        /// </summary>
        public TimeSpan TimeUntilNextReward
        {
            get
            {
                TimeSpan left = readTime(_NEXTREWARD) - DateTime.Now;
                return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        // A gift never taken is due at once.
        public bool CanRewardNow()
        {
            return DateTime.Now >= readTime(_NEXTREWARD);
        }

        public bool CanMPRewardNow()
        {
            return DateTime.Now >= readTime(_NEXTMPREWARD);
        }

        public void ResetNextRewardTime()
        {
            DateTime next = DateTime.Now.AddHours(rewardPeriodHours);
            writeTime(_NEXTREWARD, next);
            LocalNotifications.Schedule(notificationTitle, notificationText, next);
        }

        public void ResetNextMPRewardTime()
        {
            DateTime next = DateTime.Now.AddHours(mpRewardPeriodHours);
            writeTime(_NEXTMPREWARD, next);
            LocalNotifications.Schedule(notificationTitle, notificationMPText, next);
        }

        /// <summary>
        /// Coins of one gift, from the min to the max (both included) of the player's rank tier.
        /// </summary>
        public int GetRandomReward()
        {
            int[] minMax = GetMinMaxReward(scoreManager.Instance.getRankCoef());
            return UnityEngine.Random.Range(minMax[0], minMax[1] + 1);
        }

        /// <summary>
        /// {min, max} coins of a gift for the rank tier 0 to 5.
        /// </summary>
        public int[] GetMinMaxReward(int tier)
        {
            return new int[] { minReward[tier], maxReward[tier] };
        }

        /// <summary>
        /// Cancels the pending "gift ready" reminders (the game schedules no others).
        /// </summary>
        public void CancelAll()
        {
            LocalNotifications.CancelAll();
        }

        private DateTime readTime(string key)
        {
            long ticks;
            if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), out ticks))
            {
                return new DateTime(ticks);
            }
            return DateTime.MinValue;
        }

        private void writeTime(string key, DateTime time)
        {
            PlayerPrefs.SetString(key, time.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }
}
