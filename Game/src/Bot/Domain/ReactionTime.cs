namespace Bot.Domain
{
    /// <summary>
    /// How long the bot waits before each action, in milliseconds.
    /// </summary>
    public class ReactionTime
    {
        public ReactionTime(int minTime, int maxTime)
        {
            MinTime = minTime;
            MaxTime = maxTime;
        }

        public int MinTime { get; private set; }
        public int MaxTime { get; private set; }
    }
}
