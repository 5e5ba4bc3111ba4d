using Utils;

namespace Bot.Domain
{
    /// <summary>
    /// A chance in percent, drawn anew on each question.
    /// </summary>
    public class FailRatio
    {
        private readonly int percent;

        public FailRatio(int percent)
        {
            this.percent = percent;
        }

        public bool Failed()
        {
            return RandomUtils.RandomInt(1, 100) <= percent;
        }
    }
}
