namespace ZENBEVANGames
{
    /// <summary>
    /// The doubly reward's timer: the daily reward's, with its own Instance and saved time.
    /// </summary>
    public class DailyDoublyController : DailyRewardController
    {
        public static new DailyDoublyController Instance { get; private set; }

        protected override string NextRewardTimeKey
        {
            get { return "NextDoublyTime"; }
        }

        protected override void Awake()
        {
            Instance = this;
        }
    }
}
