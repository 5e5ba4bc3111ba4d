using System.Collections.Generic;
using System.Linq;
using Bot.Domain;

namespace Bot.Model.Profiles
{
    /// <summary>
    /// How well the bot plays: the higher the opponent's score, the quicker and surer it is.
    /// </summary>
    public class BotProfile
    {
        private static readonly List<BotProfile> Profiles = new List<BotProfile>
        {
            new BotProfile(0, new ReactionTime(400, 900), new FailRatio(50), 5),
            new BotProfile(100, new ReactionTime(250, 600), new FailRatio(75), 3),
            new BotProfile(500, new ReactionTime(150, 350), new FailRatio(90), 1)
        };

        private BotProfile(int minScore, ReactionTime reactionTime, FailRatio failRatio, int bestPlays)
        {
            MinScore = minScore;
            ReactionTime = reactionTime;
            FailRatio = failRatio;
            BestPlays = bestPlays;
        }

        public int MinScore { get; private set; }
        public ReactionTime ReactionTime { get; private set; }
        public FailRatio FailRatio { get; private set; }

        /// <summary>
        /// How many of the best plays the bot picks among.
        /// </summary>
        public int BestPlays { get; private set; }

        public static BotProfile ForScore(int score)
        {
            return Profiles.Last(profile => score >= profile.MinScore);
        }
    }
}
